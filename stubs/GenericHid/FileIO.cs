// The project's replacement for the GenericHid HID library: opening a device path through
// kernel32's CreateFile.
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace GenericHid
{
    public sealed class FileIO
    {
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern SafeFileHandle CreateFile(String lpFileName, UInt32 dwDesiredAccess, Int32 dwShareMode, IntPtr lpSecurityAttributes, Int32 dwCreationDisposition, Int32 dwFlagsAndAttributes, IntPtr hTemplateFile);

        /// <summary>
        /// Opens a device path. access is GENERIC_READ (0x80000000), GENERIC_WRITE (0x40000000)
        /// or 0 to query attributes only; flags 0x40000000 asks for overlapped reads.
        /// </summary>
        public static SafeFileHandle CreateFile(String fileName, UInt32 desiredAccess, Int32 shareMode, IntPtr securityAttributes, Int32 creationDisposition, Int32 flagsAndAttributes, Int32 templateFile)
        {
            return CreateFile(fileName, desiredAccess, shareMode, securityAttributes, creationDisposition, flagsAndAttributes, new IntPtr(templateFile));
        }
    }
}
