using System;
using GenericHid;

namespace iHHSApplication
{
    /// <summary>
    /// Registers the window for WM_DEVICECHANGE on arrivals and removals of HID devices.
    /// </summary>
    public class UsbDetector
    {
        private IntPtr notificationHandle = IntPtr.Zero;

        public void RegisterDeviceNotification(IntPtr windowHandle)
        {
            Guid hidGuid = Guid.Empty;
            Hid.HidD_GetHidGuid(ref hidGuid);
            new DeviceManagement().RegisterForDeviceNotifications(null, windowHandle, hidGuid, ref notificationHandle);
        }
    }
}
