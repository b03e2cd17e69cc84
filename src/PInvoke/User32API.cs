/*
 * Connects a WPF window to Windows device-change notifications for one device interface class.
 * RegisterDeviceNotification builds a DevBroadcastDeviceInterface filter, registers the window's
 * handle for it, and attaches the caller's HwndSourceHook so the window's messages, including
 * WM_DEVICECHANGE, reach that handler. UnregisterDeviceNotification undoes both steps and needs
 * the returned handle, the same window and the same handler. The window must already have its
 * native handle.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Interop;
using System.Runtime.InteropServices;

namespace PInvoke
{
    /// <summary>
    /// PInvoke of some important Win32 functions
    /// </summary>
    /// <see cref="http://www.pinvoke.net/default.aspx/user32/RegisterDeviceNotification.html"/>
    /// <see cref="http://www.pinvoke.net/default.aspx/user32/UnregisterDeviceNotification.html"/>
    internal static class User32API
    {
        #region Enums

        public enum DBT: int
        {
            /// <summary>
            /// wParam values that come with WM_DEVICECHANGE and tell which kind of change happened.
            /// </summary>
            DEVNODES_CHANGED       = 0x0007,
            QUERYCHANGECONFIG      = 0x0017,
            CONFIGCHANGED          = 0x0018,
            CONFIGCHANGECANCELED   = 0x0019,
            DEVICEARRIVAL          = 0x8000,
            DEVICEQUERYREMOVE      = 0x8001,
            DEVICEQUERYREMOVEFAILED= 0x8002,
            DEVICEREMOVEPENDING    = 0x8003,
            DEVICEREMOVECOMPLETE   = 0x8004,
            DEVICETYPESPECIFIC     = 0x8005,
            CUSTOMEVENT            = 0x8006,
            USERDEFINED            = 0xFFFF
        }

        /// <summary>
        /// Value of the DeviceType header field, which tells which broadcast struct the message's
        /// lParam points to.
        /// </summary>
        public enum DBT_DEVTYP : uint
        {
            /// <summary>
            ///  OEM- or IHV-defined device type. This structure is a DEV_BROADCAST_OEM structure.
            /// </summary>
            OEM = 0x00000000,
            /// <summary>
            /// Logical volume. This structure is a DEV_BROADCAST_VOLUME structure.
            /// </summary>
            VOLUME = 0x00000002,
            /// <summary>
            /// Port device (serial, parallel, or other I/O port). This structure is a DEV_BROADCAST_PORT structure.
            /// </summary>
            PORT = 0x00000003,
            /// <summary>
            /// Class of devices. This structure is a DEV_BROADCAST_DEVICEINTERFACE structure.
            /// </summary>
            DEVICEINTERFACE = 0x00000005,
            /// <summary>
            /// File system handle. This structure is a DEV_BROADCAST_HANDLE structure.
            /// </summary>
            HANDLE = 0x00000006,
        }

        // Flags
        private enum DEVICE_NOTIFY : uint
        {
            /// <summary>
            /// WINDOW_HANDLE marks the recipient as a window handle; ALL_INTERFACE_CLASSES would
            /// make the filter's ClassGuid be ignored.
            /// </summary>
            WINDOW_HANDLE         = 0x00000000,
            SERVICE_HANDLE        = 0x00000001,
            ALL_INTERFACE_CLASSES = 0x00000004
        }

        #endregion

        #region Structs

        /// <summary>
        /// Shares its first three fields with the two structs below, so an lParam can be read as
        /// this header first to learn DeviceType.
        /// </summary>
        public struct DevBroadcastHdr
        {
            public int Size;
            public uint DeviceType;
            public uint Reserved;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct DevBroadcastPort
        {
            /// <summary>
            /// Size in bytes of the whole struct as marshaled.
            /// </summary>
            public int Size;
            public DBT_DEVTYP DeviceType;
            public uint Reserved;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string Name;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct DevBroadcastDeviceInterface
        {
            public int Size;
            /// <summary>
            /// With DEVICEINTERFACE, ClassGuid below selects which interface class is reported.
            /// </summary>
            public DBT_DEVTYP DeviceType;
            public uint Reserved;
            public Guid ClassGuid;
            /// <summary>
            /// Fixed at 256 UTF-16 characters inline, which makes the struct 4 + 4 + 4 + 16 + 512 =
            /// 540 bytes when marshaled.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string Name;            
        }

        #endregion

        #region API
        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "RegisterDeviceNotification")]
        private static extern IntPtr RegisterDeviceNotification(IntPtr recipient, ref DevBroadcastDeviceInterface notificationFilter, DEVICE_NOTIFY flags);

        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "UnregisterDeviceNotification")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool UnregisterDeviceNotification(IntPtr handle);
        #endregion

        public static IntPtr RegisterDeviceNotification(Window window, HwndSourceHook handler, DBT_DEVTYP devicetype, Guid deviceclass)
        {
            WindowInteropHelper windowinteraction = new WindowInteropHelper(window);

            DevBroadcastDeviceInterface devfinter = new DevBroadcastDeviceInterface
            {
                DeviceType = devicetype,
                Reserved = 0,
                ClassGuid = deviceclass,
                Name = ""
            };

            // Set after initialization because Marshal.SizeOf needs the struct instance.
            devfinter.Size = Marshal.SizeOf(devfinter);

            IntPtr devnotification = RegisterDeviceNotification(windowinteraction.Handle, ref devfinter, DEVICE_NOTIFY.WINDOW_HANDLE);
            // RegisterDeviceNotification returns null on failure, not -1.
            if (devnotification == IntPtr.Zero)
            {
                throw new Win32Exception();
            }

            // The hook is attached only after registration succeeds, so a failed registration
            // leaves no handler installed.
            HwndSource hwndsource = HwndSource.FromHwnd(windowinteraction.Handle);
            hwndsource.AddHook(handler);

            return devnotification;
        }

        public static void UnregisterDeviceNotification(IntPtr handle, Window window, HwndSourceHook handler)
        {
            WindowInteropHelper windowinteraction = new WindowInteropHelper(window);

            HwndSource hwndsource = HwndSource.FromHwnd(windowinteraction.Handle);
            // The hook is removed before unregistering, so it is gone even if the native call then
            // throws.
            hwndsource.RemoveHook(handler);

            if (!UnregisterDeviceNotification(handle))
            {
                throw new Win32Exception();
            }
        }

    }
}
