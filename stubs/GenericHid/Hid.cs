// The project's replacement for the GenericHid HID library: a HID device's attributes,
// capabilities, strings and reports through hid.dll and kernel32.dll.
using System;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32.SafeHandles;

namespace GenericHid
{
    public sealed class Hid
    {
        [StructLayout(LayoutKind.Sequential)]
        public struct HIDD_ATTRIBUTES
        {
            public Int32 Size;
            public UInt16 VendorID;
            public UInt16 ProductID;
            public UInt16 VersionNumber;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct HIDP_CAPS
        {
            public Int16 Usage;
            public Int16 UsagePage;
            public Int16 InputReportByteLength;
            public Int16 OutputReportByteLength;
            public Int16 FeatureReportByteLength;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 17)]
            public Int16[] Reserved;
            public Int16 NumberLinkCollectionNodes;
            public Int16 NumberInputButtonCaps;
            public Int16 NumberInputValueCaps;
            public Int16 NumberInputDataIndices;
            public Int16 NumberOutputButtonCaps;
            public Int16 NumberOutputValueCaps;
            public Int16 NumberOutputDataIndices;
            public Int16 NumberFeatureButtonCaps;
            public Int16 NumberFeatureValueCaps;
            public Int16 NumberFeatureDataIndices;
        }

        public HIDD_ATTRIBUTES DeviceAttributes;
        public HIDP_CAPS Capabilities;

        private const Int32 ERROR_IO_PENDING = 997;
        // How long an interrupt read waits for the device.
        private const Int32 READ_TIMEOUT_MS = 3000;

        [DllImport("hid.dll", SetLastError = true)]
        public static extern void HidD_GetHidGuid(ref Guid HidGuid);

        [DllImport("hid.dll", SetLastError = true)]
        public static extern bool HidD_GetAttributes(SafeFileHandle HidDeviceObject, ref HIDD_ATTRIBUTES Attributes);

        [DllImport("hid.dll", SetLastError = true)]
        private static extern bool HidD_GetPreparsedData(SafeFileHandle HidDeviceObject, ref IntPtr PreparsedData);

        [DllImport("hid.dll", SetLastError = true)]
        private static extern bool HidD_FreePreparsedData(IntPtr PreparsedData);

        [DllImport("hid.dll", SetLastError = true)]
        private static extern Int32 HidP_GetCaps(IntPtr PreparsedData, ref HIDP_CAPS Capabilities);

        [DllImport("hid.dll", SetLastError = true)]
        private static extern bool HidD_GetIndexedString(SafeFileHandle HidDeviceObject, Int32 StringIndex, byte[] Buffer, Int32 BufferLength);

        [DllImport("hid.dll", SetLastError = true)]
        private static extern bool HidD_GetProductString(SafeFileHandle HidDeviceObject, byte[] Buffer, Int32 BufferLength);

        [DllImport("hid.dll", SetLastError = true)]
        private static extern bool HidD_FlushQueue(SafeFileHandle HidDeviceObject);

        [DllImport("hid.dll", SetLastError = true)]
        private static extern bool HidD_GetNumInputBuffers(SafeFileHandle HidDeviceObject, ref Int32 NumberBuffers);

        [DllImport("hid.dll", SetLastError = true)]
        private static extern bool HidD_GetInputReport(SafeFileHandle HidDeviceObject, byte[] ReportBuffer, Int32 ReportBufferLength);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool WriteFile(SafeFileHandle hFile, byte[] lpBuffer, Int32 nNumberOfBytesToWrite, ref Int32 lpNumberOfBytesWritten, IntPtr lpOverlapped);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool ReadFile(SafeFileHandle hFile, IntPtr lpBuffer, Int32 nNumberOfBytesToRead, IntPtr lpNumberOfBytesRead, IntPtr lpOverlapped);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool GetOverlappedResult(SafeFileHandle hFile, IntPtr lpOverlapped, ref Int32 lpNumberOfBytesTransferred, bool bWait);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CancelIo(SafeFileHandle hFile);

        public HIDP_CAPS GetDeviceCapabilities(SafeFileHandle hidHandle)
        {
            IntPtr preparsedData = IntPtr.Zero;
            HIDP_CAPS capabilities = new HIDP_CAPS();
            if (HidD_GetPreparsedData(hidHandle, ref preparsedData))
            {
                HidP_GetCaps(preparsedData, ref capabilities);
                HidD_FreePreparsedData(preparsedData);
            }
            return capabilities;
        }

        public String GetHidUsage(HIDP_CAPS capabilities)
        {
            return String.Format("Usage page {0:X4}h, usage {1:X4}h", (UInt16)capabilities.UsagePage, (UInt16)capabilities.Usage);
        }

        /// <summary>
        /// Reads the device's string number stringIndex; bufferSize is in characters.
        /// </summary>
        public bool GetIndexedString(SafeFileHandle hidHandle, Int32 stringIndex, ref String indexedString, Int32 bufferSize)
        {
            byte[] buffer = new byte[2 * bufferSize];
            bool success = HidD_GetIndexedString(hidHandle, stringIndex, buffer, buffer.Length);
            if (success)
                indexedString = UnicodeString(buffer);
            return success;
        }

        public bool GetProductString(SafeFileHandle hidHandle, ref String productString, Int32 bufferSize)
        {
            byte[] buffer = new byte[2 * bufferSize];
            bool success = HidD_GetProductString(hidHandle, buffer, buffer.Length);
            if (success)
                productString = UnicodeString(buffer);
            return success;
        }

        private static String UnicodeString(byte[] buffer)
        {
            String text = System.Text.Encoding.Unicode.GetString(buffer);
            Int32 end = text.IndexOf('\0');
            return end < 0 ? text : text.Substring(0, end);
        }

        public bool FlushQueue(SafeFileHandle hidHandle)
        {
            return HidD_FlushQueue(hidHandle);
        }

        public bool GetNumberOfInputBuffers(SafeFileHandle hidDeviceObject, ref Int32 numberOfInputBuffers)
        {
            return HidD_GetNumInputBuffers(hidDeviceObject, ref numberOfInputBuffers);
        }

        public bool SendOutputReportViaInterruptTransfer(SafeFileHandle writeHandle, byte[] outputReportBuffer)
        {
            Int32 numberOfBytesWritten = 0;
            return WriteFile(writeHandle, outputReportBuffer, outputReportBuffer.Length, ref numberOfBytesWritten, IntPtr.Zero);
        }

        /// <summary>
        /// An overlapped read of one input report on readHandle, given up after READ_TIMEOUT_MS.
        /// </summary>
        public sealed class InputReportViaInterruptTransfer
        {
            public void Read(SafeFileHandle hidHandle, SafeFileHandle readHandle, SafeFileHandle writeHandle, ref bool myDeviceDetected, ref byte[] inputReportBuffer, ref bool success)
            {
                success = false;
                Int32 length = inputReportBuffer.Length;
                IntPtr nativeBuffer = Marshal.AllocHGlobal(length);
                IntPtr nativeOverlapped = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(NativeOverlapped)));
                using (ManualResetEvent readDone = new ManualResetEvent(false))
                {
                    try
                    {
                        NativeOverlapped overlapped = new NativeOverlapped();
                        overlapped.EventHandle = readDone.SafeWaitHandle.DangerousGetHandle();
                        Marshal.StructureToPtr(overlapped, nativeOverlapped, false);

                        bool started = ReadFile(readHandle, nativeBuffer, length, IntPtr.Zero, nativeOverlapped);
                        if (!started && Marshal.GetLastWin32Error() != ERROR_IO_PENDING)
                        {
                            // The device no longer answers on this handle.
                            myDeviceDetected = false;
                            return;
                        }
                        if (!readDone.WaitOne(READ_TIMEOUT_MS))
                        {
                            CancelIo(readHandle);
                            readDone.WaitOne();
                            return;
                        }
                        Int32 bytesRead = 0;
                        success = GetOverlappedResult(readHandle, nativeOverlapped, ref bytesRead, false);
                        if (success)
                            Marshal.Copy(nativeBuffer, inputReportBuffer, 0, Math.Min(bytesRead, length));
                    }
                    finally
                    {
                        Marshal.FreeHGlobal(nativeOverlapped);
                        Marshal.FreeHGlobal(nativeBuffer);
                    }
                }
            }
        }

        /// <summary>
        /// One input report through the control endpoint (HidD_GetInputReport on hidHandle).
        /// </summary>
        public sealed class InputReportViaControlTransfer
        {
            public void Read(SafeFileHandle hidHandle, SafeFileHandle readHandle, SafeFileHandle writeHandle, ref bool myDeviceDetected, ref byte[] inputReportBuffer, ref bool success)
            {
                success = HidD_GetInputReport(hidHandle, inputReportBuffer, inputReportBuffer.Length);
            }
        }
    }
}
