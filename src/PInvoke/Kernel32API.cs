using Microsoft.Win32.SafeHandles;
using System;
using System.Runtime.InteropServices;

namespace PInvoke
{
    /// <summary>
    /// PInvoke of some important Win32 functions
    /// </summary>
    /// <see cref="http://www.pinvoke.net/default.aspx/kernel32.CreateFile"/>
    internal static class Kernel32API
    {

        [Flags]
        private enum FileAccess : uint
        {
            GENERIC_READ = 0x80000000, GENERIC_WRITE = 0x40000000
        }

        private enum FileCreation : uint
        {
            CREATE_NEW = 1, CREATE_ALWAYS = 2, OPEN_EXISTING = 3, OPEN_ALWAYS = 4, TRUNCATE_EXISTING = 5
        }

        [Flags]
        private enum FILE_FLAG : uint
        {
            OVERLAPPED = 0x40000000
        }

        [Flags]
        private enum FILE_SHARE : uint
        {
            READ = 1, WRITE = 2, DELETE = 4
        }

        /// <summary>
        /// creates or opens a file, input/output (I/O) device, file system object, directory, disk, volume, console buffer
        /// </summary>
        /// <param name="filename">[in] File path of the object to create or open</param>
        /// <param name="access">[in] Access requests for the handle</param>
        /// <param name="share">[in] Sharing mode of the object</param>
        /// <param name="security">[in_opt] SECURITY_ATTRIBUTES structure that specifies whether the returned handle is inherited</param>
        /// <param name="creation">[in] Specifies which action to take on files that exist, and which action to take when files don't exist</param>
        /// <param name="flags">[in] Attributes and flags of the file object</param>
        /// <param name="template">[in_opt] Handle of a template file with the GENERIC_READ access rights</param>
        /// <returns>Handle of the file object</returns>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "CreateFile")]
        private static extern SafeFileHandle CreateFile(string filename, FileAccess access, FILE_SHARE share, IntPtr security, FileCreation creation, FILE_FLAG flags, IntPtr template);

        
        /// <summary>
        /// Opens the device for shared read and write with overlapped I/O, so the caller must use
        /// asynchronous reads and writes on the returned handle.
        /// </summary>
        public static SafeFileHandle OpenDevice(string name)
        {
            SafeFileHandle handle = CreateFile(name, FileAccess.GENERIC_READ | FileAccess.GENERIC_WRITE, FILE_SHARE.READ | FILE_SHARE.WRITE, IntPtr.Zero, FileCreation.OPEN_EXISTING, FILE_FLAG.OVERLAPPED, IntPtr.Zero);

            // CreateFile reports failure through an invalid handle, not an exception, so it has to
            // be checked here before the handle reaches a caller.
            if (handle.IsInvalid)
            {
                throw new WinAPI.Exception("Can't open file.");
            }

            return handle;
        }

        /// <summary>
        /// Returned by the SetupDi enumeration calls once the member index passes the last item;
        /// the loops below treat it as the normal end.
        /// </summary>
        public const int ERROR_NO_MORE_ITEMS = 259;

        /// <summary>
        /// Returned by SetupDiClassGuidsFromName when the buffer holds fewer GUIDs than the class
        /// name maps to.
        /// </summary>
        public const int ERROR_INSUFFICIENT_BUFFER = 122;

    }
}
