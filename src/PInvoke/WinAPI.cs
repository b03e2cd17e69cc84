/*
 * Holds constants and an exception type shared by the wrappers. SetupAPI compares handles with
 * INVALID_HANDLE_VALUE, and Kernel32API.OpenDevice throws this Exception.
 */
using System;

namespace PInvoke
{
    /// <summary>
    /// PInvoke of some important Win32 functions
    /// </summary>
    /// <see cref="http://msdn.microsoft.com/en-us/library/windows/desktop/ms681381(v=vs.85).aspx"/>
    /// <see cref="http://msdn.microsoft.com/en-us/library/windows/desktop/ms679360(v=vs.85).aspx"/>
    internal static class WinAPI
    {
        public class Exception : System.Exception
        {
            public Exception(string message) : base(message) {}
        }

        public const UInt32 ERROR_SUCCESS = 0;

        /// <summary>
        /// Value -1 that SetupDiGetClassDevs and SetupDiOpenDevRegKey return on failure.
        /// </summary>
        public static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);

        public enum WM : int
        {
            /// <summary>
            /// Window message carrying the DBT codes declared in User32API.
            /// </summary>
            DEVICECHANGE = 0x0219,
        }
    }
}
