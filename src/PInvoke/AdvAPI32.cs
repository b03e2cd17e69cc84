/*
 * Declares the two advapi32 registry calls that SetupAPI.GetDeviceName uses to read a device key
 * value and close the key. Both calls return a Win32 error code directly, with 0 meaning success.
 */
using System;
using System.Runtime.InteropServices;

namespace PInvoke
{
    /// <summary>
    /// PInvoke of some important Win32 functions
    /// </summary>
    /// <see cref="http://www.pinvoke.net/default.aspx/Structures/DEVPROPKEY.html"/>
    internal class AdvAPI32
    {
        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, EntryPoint = "RegQueryValueEx")]
        public static extern int RegQueryValueEx(IntPtr Key, string ValueName, uint Reserved, out uint Type, byte[] Data, ref int Length);

        [DllImport("advapi32.dll", SetLastError = false, EntryPoint = "RegCloseKey")]
        public static extern int RegCloseKey(IntPtr Key);
    }
}
