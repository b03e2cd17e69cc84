/*
 * Lists Windows port devices and device interface paths through SetupAPI. GetPorts maps the class
 * name "Ports" to setup class GUIDs, opens a device set of present devices for each GUID, and
 * walks it by index until ERROR_NO_MORE_ITEMS. For each device it reads a port name from the
 * registry, a description, and a bus-reported description. GetDeviceInterfaceClassPathes walks the
 * interfaces of one interface class GUID and collects their device paths. Every device set that is
 * opened is destroyed in a finally block. Property reads use fixed 1024-byte buffers and decode
 * UTF-16 text without its two-byte terminator.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Runtime.InteropServices;

namespace PInvoke
{
    /// <summary>
    /// PInvoke of some important Win32 functions
    /// </summary>
    /// <see cref="http://www.pinvoke.net/default.aspx/setupapi.setupdigetclassdevs"></see>
    /// <see cref="http://www.pinvoke.net/default.aspx/setupapi.SetupDiClassGuidsFromName"/>
    /// <see cref="http://www.pinvoke.net/default.aspx/setupapi.SetupDiEnumDeviceInfo"/>
    /// <see cref="http://www.pinvoke.net/default.aspx/setupapi.SetupDiOpenDevRegKey"/>
    /// <see cref="http://www.pinvoke.net/default.aspx/setupapi.SetupDiDestroyDeviceInfoList"/>
    internal static class SetupAPI
    {
        [Flags]
        private enum DIGCF : uint
        {
            /// <summary>
            /// Bit flags for SetupDiGetClassDevs. PRESENT limits the set to devices currently
            /// attached, and DEVICEINTERFACE makes the GUID an interface class rather than a setup
            /// class.
            /// </summary>
            DEFAULT = 1, PRESENT = 2, ALLCLASSES = 4, PROFILE = 8, DEVICEINTERFACE = 16
        }

        private enum DIREG : uint
        {
            DEV = 1, DRV = 2, BOTH = 4
        }

        private enum REGSAM : uint
        {
            /// <summary>
            /// Query-only access is enough, since the key is only read with RegQueryValueEx.
            /// </summary>
            KEY_QUERY_VALUE = 1
        }

        private enum SPDRP : uint
        {
            /// <summary>
            /// Values are the Win32 device registry property indexes, and the UNUSED entries keep
            /// the numbering aligned.
            /// </summary>
            DEVICEDESC = 0,
            HARDWAREID = 1,
            COMPATIBLEIDS = 2,
            UNUSED0 = 3,
            SERVICE = 4,
            UNUSED1 = 5,
            UNUSED2 = 6,
            CLASS = 7,
            CLASSGUID = 8,
            DRIVER = 9,
            CONFIGFLAGS = 10,
            MFG = 11,
            FRIENDLYNAME = 12,
            LOCATION_INFORMATION = 13,
            PHYSICAL_DEVICE_OBJECT_NAME = 14,
            CAPABILITIES = 15,
            UI_NUMBER = 16,
            UPPERFILTERS = 17,
            LOWERFILTERS = 18,
            BUSTYPEGUID = 19,
            LEGACYBUSTYPE = 20,
            BUSNUMBER = 21,
            ENUMERATOR_NAME = 22,
            SECURITY = 23,
            SECURITY_SDS = 24,
            DEVTYPE = 25,
            EXCLUSIVE = 26,
            CHARACTERISTICS = 27,
            ADDRESS = 28,
            UI_NUMBER_DESC_FORMAT = 29,
            DEVICE_POWER_DATA = 30,
            REMOVAL_POLICY = 31,
            REMOVAL_POLICY_HW_DEFAULT = 32,
            REMOVAL_POLICY_OVERRIDE = 33,
            INSTALL_STATE = 34,
            LOCATION_PATHS = 35
        }

        [Flags]
        private enum DICS_FLAG : uint
        {
            GLOBAL = 1, CONFIGSPECIFIC = 2, CONFIGGENERAL = 4
        }

        [Flags]
        private enum SPINT : uint
        {
            ACTIVE = 1, DEFAULT = 2, REMOVED = 4
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct SP_DEVICE_INTERFACE_DATA
        {
            /// <summary>
            /// Must be set to the marshaled struct size before the struct is passed to the
            /// enumeration calls.
            /// </summary>
            public int Size;
            public Guid InterfaceClassGuid;
            public SPINT Flags;
            public IntPtr Reserved;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct SP_DEVINFO_DATA
        {
            /// <summary>
            /// Must be set to the marshaled struct size before enumeration or any property call.
            /// </summary>
            public int Size;
            public Guid ClassGuid;
            public uint DeviceInstance;
            public IntPtr Reserved;
        }

        /// <summary>
        /// The SP_DEVICE_INTERFACE_DETAIL_DATA structure contains the device interface detail.
        /// </summary>
        /// <remarks><see cref="http://msdn.microsoft.com/en-us/library/ff550996(v=vs.85).aspx"/></remarks>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct SP_DEVICE_INTERFACE_DETAIL_DATA
        {
            /// <summary>
            /// This member specifies the size, in bytes, of the structure. 
            /// The size does not include the size of the DevicePath member or any padding that the compiler might insert at the end of the structure.
            /// </summary>
            public int Size;
            /// <summary>
            /// Pathname of the interface
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string DevicePath;
        }

        /// <remarks><see cref="http://msdn.microsoft.com/en-us/library/windows/desktop/ff544910(v=vs.85).aspx"/></remarks>
        [StructLayout(LayoutKind.Sequential)]
        private struct DEVPROPKEY
        {
            /// <summary>
            /// Together with pid, this identifies one device property for SetupDiGetDeviceProperty.
            /// </summary>
            public Guid fmtid;
            public uint pid;
        }

        /// <summary>
        /// ClassGuidArray is the first element of a caller-owned array. The native side writes up
        /// to ClassGuidArraySize GUIDs from that address and reports the real count in
        /// RequiredSize.
        /// </summary>
        [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "SetupDiClassGuidsFromName")]
        private static extern bool SetupDiClassGuidsFromName(string ClassName, out Guid ClassGuidArray, int ClassGuidArraySize, out int RequiredSize);

        [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "SetupDiGetClassDevs")]
        private static extern IntPtr SetupDiGetClassDevs(IntPtr ClassGuid, IntPtr Enumerator, IntPtr ParentWindow, DIGCF Flags);

        /// <summary>
        /// Overload taking the GUID by reference; a null Enumerator means the set is not limited to
        /// one enumerator.
        /// </summary>
        [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "SetupDiGetClassDevs")]
        private static extern IntPtr SetupDiGetClassDevs(ref Guid ClassGuid, [MarshalAs(UnmanagedType.LPTStr)] string Enumerator, IntPtr ParentWindow, DIGCF Flags);

        [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "SetupDiEnumDeviceInfo")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool SetupDiEnumDeviceInfo(IntPtr DeviceInfoSet, int MemberIndex, ref SP_DEVINFO_DATA DeviceInfoData);

        /// <summary>
        /// Overload that passes IntPtr.Zero for the device, so the interfaces of all devices in the
        /// set are enumerated.
        /// </summary>
        [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "SetupDiEnumDeviceInterfaces")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool SetupDiEnumDeviceInterfaces(IntPtr DeviceInfoSet, IntPtr DeviceInfoData, ref Guid InterfaceClassGuid, int MemberIndex, ref SP_DEVICE_INTERFACE_DATA DeviceInterfaceData);

        [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "SetupDiEnumDeviceInterfaces")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool SetupDiEnumDeviceInterfaces(IntPtr DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData, ref Guid InterfaceClassGuid, int MemberIndex, ref SP_DEVICE_INTERFACE_DATA DeviceInterfaceData);

        [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "SetupDiGetDeviceInterfaceDetail")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool SetupDiGetDeviceInterfaceDetail(IntPtr DeviceInfoSet, ref SP_DEVICE_INTERFACE_DATA DeviceInterfaceData, IntPtr DeviceInterfaceDetailData, int DeviceInterfaceDetailDataSize, out int RequiredSize, IntPtr DeviceInfoData);

        /// <summary>
        /// Overload that fills the fixed-size detail struct directly and skips the required-size
        /// output by passing IntPtr.Zero.
        /// </summary>
        [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "SetupDiGetDeviceInterfaceDetail")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool SetupDiGetDeviceInterfaceDetail(IntPtr DeviceInfoSet, ref SP_DEVICE_INTERFACE_DATA DeviceInterfaceData, ref SP_DEVICE_INTERFACE_DETAIL_DATA DeviceInterfaceDetailData, int DeviceInterfaceDetailDataSize, IntPtr RequiredSize, ref SP_DEVINFO_DATA DeviceInfoData);

        [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "SetupDiGetDeviceProperty")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool SetupDiGetDeviceProperty(IntPtr DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData, ref DEVPROPKEY PropertyKey, [Out] out uint PropertyType, byte[] PropertyBuffer, int PropertyBufferSize, out int RequiredSize, uint Flags);

        [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "SetupDiGetDeviceRegistryProperty")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool SetupDiGetDeviceRegistryProperty(IntPtr DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData, SPDRP Property, out uint PropertyRegDataType, byte[] PropertyBuffer, int PropertyBufferSize, out int RequiredSize);

        /// <summary>
        /// Returns a registry key handle, or INVALID_HANDLE_VALUE on failure; the caller must close
        /// the key with RegCloseKey.
        /// </summary>
        [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "SetupDiOpenDevRegKey")]
        private static extern IntPtr SetupDiOpenDevRegKey(IntPtr DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData, DICS_FLAG Scope, UInt32 HwProfile, DIREG KeyType, REGSAM samDesired);

        [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "SetupDiDestroyDeviceInfoList")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool SetupDiDestroyDeviceInfoList(IntPtr DeviceInfoSet);

        /// <summary>
        /// Retrieves the GUIDs of the device setup classes that are associated with a specified class name.
        /// </summary>
        /// <param name="classname">[in] The class name</param>
        /// <returns>Array of GUIDs of the device setup classes that the classname matches</returns>
        public static Guid[] GetClassGUIDs(string classname)
        {
            // Starts with a one-element buffer and repeats while the API reports a different
            // required size, so a class name that matches several GUIDs gets a buffer large enough
            // on the second pass, and one that matches none gets an empty array.
            int arraysize = 0;
            Guid[] classArray = new Guid[0];
            int requiredSize = 1;

            // For a name that matches two GUIDs, the first pass uses arraysize 1, fails with
            // ERROR_INSUFFICIENT_BUFFER and sets requiredSize to 2. The second pass uses arraysize
            // 2, succeeds, and leaves requiredSize at 2, which ends the loop.
            while(arraysize != requiredSize)
            {
                arraysize = requiredSize;

                classArray = new Guid[arraysize];
                // Without this exit, classArray[0] would throw IndexOutOfRangeException on the
                // empty array.
                if (arraysize == 0)
                {
                    break;
                }
                if (!SetupDiClassGuidsFromName(classname, out classArray[0], arraysize, out requiredSize))
                {
                    // A buffer that is too small also makes this call return false; that case
                    // goes round again with the required size.
                    int errorcode = Marshal.GetLastWin32Error();
                    if (errorcode != Kernel32API.ERROR_INSUFFICIENT_BUFFER)
                    {
                        throw new Win32Exception(errorcode);
                    }
                }
            }

            return classArray;
        }

        /// <summary>
        /// Get the name of a device
        /// </summary>
        /// <param name="deviceInfoSet">[in] The device set handle</param>
        /// <param name="deviceInfoData">[in] The device info</param>
        /// <returns>The extracted port name</returns>
        private static string GetDeviceName(IntPtr deviceInfoSet, SP_DEVINFO_DATA deviceInfoData)
        {
            // Opens the device's hardware key in global scope, where the "PortName" value is read.
            IntPtr deviceRegistryKey = SetupDiOpenDevRegKey(deviceInfoSet, ref deviceInfoData, DICS_FLAG.GLOBAL, 0, DIREG.DEV, REGSAM.KEY_QUERY_VALUE);
            if (deviceRegistryKey == WinAPI.INVALID_HANDLE_VALUE)
            {
                throw new Win32Exception();
            }

            // 1024 bytes hold up to 511 UTF-16 characters plus the terminator; a longer value
            // makes the query return an error and throw.
            byte[] value = new byte[1024];
            // In and out: the buffer size goes in, and the number of bytes written, including the
            // terminating null, comes back.
            int valuesize = value.Length;
            try
            {
                int regError;
                uint type;
                if ((regError = AdvAPI32.RegQueryValueEx(deviceRegistryKey, "PortName", 0, out type, value, ref valuesize)) != 0)
                {
                    throw new Win32Exception(regError);
                }
            }
            finally
            {
                // The key is closed whether the query succeeded or threw, and the close result is
                // ignored.
                AdvAPI32.RegCloseKey(deviceRegistryKey);
            }

            // Drops the two-byte UTF-16 null: for "COM3" valuesize is 10, so 8 bytes decode to
            // "COM3".
            return (Encoding.Unicode.GetString(value, 0, valuesize - 2));
        }

        /// <summary>
        /// Get the description of a device
        /// </summary>
        /// <param name="deviceInfoSet">[in] The device set handle</param>
        /// <param name="deviceInfoData">[in] The device info</param>
        /// <returns>The extracted description</returns>
        private static string GetDeviceDescription(IntPtr deviceInfoSet, SP_DEVINFO_DATA deviceInfoData)
        {
            byte[] value = new byte[1024];

            // If the description does not fit in 1024 bytes, the call returns false and this
            // throws.
            if (!SetupDiGetDeviceRegistryProperty(deviceInfoSet, ref deviceInfoData, SPDRP.DEVICEDESC, out uint propertyRegDataType, value, value.Length, out int requiredSize))
            {
                throw new Win32Exception();
            }

            // requiredSize counts bytes including the terminating null, so subtracting 2 leaves
            // only the text.
            return (Encoding.Unicode.GetString(value, 0, requiredSize - 2));
        }

        /// <summary>
        /// Declared without readonly because it is passed by ref, which C# does not allow for a
        /// static readonly field outside a static constructor.
        /// </summary>
        private static DEVPROPKEY DEVPKEY_Device_BusReportedDeviceDesc = new DEVPROPKEY {
            fmtid = new Guid(0x540b947e, 0x8b40, 0x45bc, 0xa8, 0xa2, 0x6a, 0x0b, 0x89, 0x4c, 0xbd, 0xa2),
            pid = 4
        };

        /// <summary>
        /// Get the bus description of a device
        /// </summary>
        /// <param name="deviceInfoSet">[in] The device set handle</param>
        /// <param name="deviceInfoData">[in] The device info</param>
        /// <returns>The extracted bus description</returns>
        private static string GetDeviceBusDescription(IntPtr deviceInfoSet, SP_DEVINFO_DATA deviceInfoData)
        {
            byte[] value = new byte[1024];
            // The flags argument must be 0.
            if (!SetupDiGetDeviceProperty(deviceInfoSet, ref deviceInfoData, ref DEVPKEY_Device_BusReportedDeviceDesc, out uint propertyType, value, value.Length, out int requiredSize, 0))
            {
                throw new Win32Exception();
            }

            return Encoding.Unicode.GetString(value, 0, requiredSize - 2);
        }

        /// <summary>
        /// Returns the device path of each interface of the given interface class on present
        /// devices, in enumeration order. An empty list means the class has none.
        /// </summary>
        public static List<string> GetDeviceInterfaceClassPathes(Guid classguid)
        {
            // SetupDiGetClassDevs
            IntPtr deviceInfoSet = SetupDiGetClassDevs(ref classguid, null, IntPtr.Zero, DIGCF.PRESENT | DIGCF.DEVICEINTERFACE);
            if (deviceInfoSet == WinAPI.INVALID_HANDLE_VALUE)
            {
                throw new Win32Exception();
            }

            List<string> pathes = new List<string>();

            try
            {
                // One interface struct is reused for every index. Only Size has to be set, and
                // each call overwrites the rest.
                SP_DEVICE_INTERFACE_DATA deviceInterfaceData = new SP_DEVICE_INTERFACE_DATA {
                    Size = Marshal.SizeOf(typeof(SP_DEVICE_INTERFACE_DATA))
                };

                // Unbounded loop that ends only on ERROR_NO_MORE_ITEMS or a thrown error.
                for (int memberIndex = 0; ; memberIndex++)
                {
                    if (SetupDiEnumDeviceInterfaces(deviceInfoSet, IntPtr.Zero /* deviceInfoData */, ref classguid, memberIndex, ref deviceInterfaceData))
                    {
                        SP_DEVINFO_DATA deviceInfoData = new SP_DEVINFO_DATA
                        {
                            Size = Marshal.SizeOf(typeof(SP_DEVINFO_DATA))
                        };

                        SP_DEVICE_INTERFACE_DETAIL_DATA deviceInterfaceDetailData = new SP_DEVICE_INTERFACE_DETAIL_DATA
                        {
                            Size = (IntPtr.Size == 4) ? 6 : 8
                        };

                        // The buffer size is 4 + 256 × 2 = 516 bytes, so a path longer than 255
                        // characters makes the call fail and throw.
                        if (SetupDiGetDeviceInterfaceDetail(deviceInfoSet, ref deviceInterfaceData, ref deviceInterfaceDetailData, Marshal.SizeOf(deviceInterfaceDetailData), IntPtr.Zero, ref deviceInfoData))
                        {
                            pathes.Add(deviceInterfaceDetailData.DevicePath);
                        }
                        else
                        {
                            throw new Win32Exception();
                        }
                    }
                    else
                    {
                        int errorcode = Marshal.GetLastWin32Error();
                        if (errorcode == Kernel32API.ERROR_NO_MORE_ITEMS)
                        {
                            break;
                        }
                        else
                        {
                            throw new Win32Exception(errorcode);
                        }
                    }
                }

                // Returning from inside try still runs the finally block, so the device set is
                // destroyed before the list reaches the caller.
                return pathes;
            }
            finally
            {
                // An exception thrown here replaces any exception already leaving the try block.
                if (!SetupDiDestroyDeviceInfoList(deviceInfoSet))
                {
                    throw new Win32Exception();
                }
            }
        }

        /// <summary>
        /// Any field whose lookup failed stays null.
        /// </summary>
        public struct PortInfo
        {
            public string Name;
            public string Description;
            public string BusDescription;
        }


        /// <summary>
        /// Get information about available Ports on a PC
        /// </summary>
        /// <returns>List of port infos</returns>
        public static List<PortInfo> GetPorts()
        {
            // A class name can map to several setup class GUIDs, and each one is scanned in turn.
            Guid[] classguids = SetupAPI.GetClassGUIDs("Ports");

            List<PortInfo> ports = new List<PortInfo>();

            for(int i = 0; i < classguids.Length; i++)
            {
                // SetupDiGetClassDevs
                IntPtr deviceInfoSet = SetupDiGetClassDevs(ref classguids[i], null, IntPtr.Zero, DIGCF.PRESENT);
                if (deviceInfoSet == WinAPI.INVALID_HANDLE_VALUE)
                {
                    throw new Win32Exception();
                }

                try
                {
                    for (int memberIndex = 0; ; memberIndex++)
                    {
                        // A fresh struct with Size set is created for each index, so no data from
                        // the previous device carries over.
                        SP_DEVINFO_DATA deviceInfoData = new SP_DEVINFO_DATA
                        {
                            Size = Marshal.SizeOf(typeof(SP_DEVINFO_DATA))
                        };

                        // SetupDiEnumDeviceInfo
                        if (SetupDiEnumDeviceInfo(deviceInfoSet, memberIndex, ref deviceInfoData))
                        {
                            PortInfo port = new PortInfo();
                            // Each property has its own try block, so one missing value leaves
                            // only that field null and keeps the others.
                            try
                            {
                                port.Name = SetupAPI.GetDeviceName(deviceInfoSet, deviceInfoData);
                            }
                            catch (Win32Exception)
                            {
                            }
                            try
                            {
                                port.Description = SetupAPI.GetDeviceDescription(deviceInfoSet, deviceInfoData);
                            }
                            catch (Win32Exception)
                            {
                            }
                            try
                            {
                                port.BusDescription = SetupAPI.GetDeviceBusDescription(deviceInfoSet, deviceInfoData);
                            }
                            catch (Win32Exception)
                            {
                            }

                            // The port is added even when all three lookups failed.
                            ports.Add(port);
                        }
                        else
                        {
                            int errorcode = Marshal.GetLastWin32Error();
                            if (errorcode == Kernel32API.ERROR_NO_MORE_ITEMS)
                            {
                                break;
                            }
                            else
                            {
                                throw new Win32Exception(errorcode);
                            }
                        }
                    }
                }
                finally
                {
                    // Runs per GUID, so each set is destroyed before the next GUID's set is
                    // opened.
                    if (!SetupDiDestroyDeviceInfoList(deviceInfoSet))
                    {
                        throw new Win32Exception();
                    }
                }
            }

            return ports;
        }
    }
}
