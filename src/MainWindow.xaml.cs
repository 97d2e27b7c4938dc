/*
 * Finds the USB HID device with a fixed vendor and product ID, opens read and write handles for
 * each of its interfaces, and runs the DDS register transfer sequence from a UI timer.
 * Window_Loaded hooks WM_DEVICECHANGE into WndProc, runs the first FindTheHid scan, starts four
 * report threads and creates the timers. WndProc rescans after plug events and calls
 * CloseCommunications after unplug events. dispatcherTimer_Tick moves the send and read state
 * machines one step per tick. UpdateDDS decodes register data from the device into dataContext.
 * FindTheHid, CloseCommunications and the tick handler share the handle fields, the report buffers
 * and the dataContext detection flags.
 */
using System;
using System.Windows;
using System.Globalization;
using Microsoft.Win32.SafeHandles;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using GenericHid;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Interop;
using System.ComponentModel;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Timers;
using DDSDeclarations;

namespace iHHSApplication
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Receives every Win32 message sent to the window, through the hook added in
        /// Window_Loaded. It acts only on WM_DEVICECHANGE and switches on the event code in wParam.
        /// A rescan after an arrival or node change runs only while no device is recorded. A
        /// removal closes the handles only when the removed device's path matches myDevicePathName.
        /// The method always returns IntPtr.Zero. Setting handled to true makes HwndSource skip the
        /// remaining hooks and the default window procedure for these events.
        /// </summary>
        IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // WM_DEVICECHANGE (0x0219)
            if (msg == 537)
            {
                // An exception thrown while scanning or closing is shown in a message box here. It
                // does not propagate out of the window's message loop.
                try
                {
                    // wParam holds the device event code, such as 0x8000 for an arrival, 0x8004
                    // for a completed removal and 0x0007 for a device-node change. lParam points
                    // to the event's broadcast header, which DeviceNameMatch inspects.
                    switch (wParam.ToInt32())
                    {
                        // DBT_DEVICEARRIVAL (0x8000) or DBT_DEVICEREMOVECOMPLETE (0x8004 )
                        case 32768:     // If DBT_DEVICEARRIVAL
                            
                            // Find out if a USB device with a matching Path/Name is attached. The attached USB device
                            // might have the same compiled hard-coded PID/VID, but might be a different physical device.
                            if (!dataContext.myUsbDeviceDetected)
                            {
                                // A full rescan closes and reopens all handles. Skipping it while
                                // a device is already detected keeps open handles from being torn
                                // down when some unrelated device arrives.
                                dataContext.myUsbDeviceDetected = FindTheHid();
                            }
                            // Compares the arriving device's name in lParam with the stored path.
                            // On arrival the result does not affect what happens next.
                            MyDeviceManagement.DeviceNameMatch(lParam, myDevicePathName);
                            // Marks the message as consumed so that no later hook or default
                            // processing sees it.
                            handled = true;
                            break;

                        // Only a removal whose name matches the open device closes communications.
                        // Unplugging any other USB device leaves the connection alone.
                        case 32772:     // DBT_DEVICEREMOVECOMPLETE: a device has been removed or docked/undocked? 
                            // Find out if it is a device we are currently using and close our handles if present
                            if (MyDeviceManagement.DeviceNameMatch(lParam, myDevicePathName))
                            {
                                // Closes all ten handles, clears the detection flags and shows the
                                // disconnected title and LED colour.
                                CloseCommunications();
                            }
                            handled = true;
                            // Returns the outer tab control to its first page after every removal
                            // event, whether or not the removed device was ours.
                            this.outerTabControl.SelectedIndex = 0;
                            break;

                        // Device-node changes carry no device name, so the only check is whether a
                        // rescan is needed.
                        case 7:         // DBT_DEVNODES_CHANGED: dock/undock?
                            if (!dataContext.myUsbDeviceDetected)
                            {
                                dataContext.myUsbDeviceDetected = FindTheHid();
                            }
                            handled = true;
                            // Switches back to the first tab here as well, so the UI does not stay
                            // on a device page after a dock or undock event.
                            this.outerTabControl.SelectedIndex = 0;
                            break;
                        default:
           
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // Uses this window's Name as the module name in the message box.
                    DisplayException(this.Name, ex);
                }
            }
            // Zero is the message result returned to Windows for every message, handled or not.
            return IntPtr.Zero;
        }

        

        /// <summary>
        /// Runs once after the window has a native handle. Device registration, the hook and the
        /// HID scan all need that handle, so this work happens here rather than in the constructor.
        /// The report length arrays must exist before FindTheHid runs, because it writes into them.
        /// The four report threads start after the first scan, so the handles for any device
        /// present at startup are already open when the threads begin.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Saves the title as set in XAML. Later title updates append the connection status to
            // this base text instead of to a title that already holds a status.
            this.windowTitle = this.Title;
            // ------------------------------------------ //
            // Register for plug and unplug USB events    //
            // ------------------------------------------ //
            WindowInteropHelper helper;
            helper = new WindowInteropHelper(this);
            // FromHwnd returns the HwndSource behind this window's handle. Registration and the
            // hook are added only when that source exists.
            hwndSource = HwndSource.FromHwnd(helper.Handle);
            if (hwndSource != null)
            {
                // Register for receive USB messages so we get WM_DEVICECHANGE
                usbDetector.RegisterDeviceNotification(helper.Handle);
                // start a callback method to handle WM_DEVICECHANGE messages
                HwndSourceHook hookDelegate = new HwndSourceHook(WndProc);
                // From here on, WndProc sees every message, including the WM_DEVICECHANGE
                // notifications just registered for.
                hwndSource.AddHook(hookDelegate);
            }
            // Allocate the report length tables, one entry per interface.
            InputReportByteLength = new short[3];
            // Index 0 holds the image interface, index 1 the control interface and index 2 the IO
            // interface, matching the interface numbers FindTheHid parses from the device path.
            OutputReportByteLength = new short[3];

            // FindTheHid both returns and stores the detected state. Assigning the result here
            // keeps the flag consistent even if the scan changes it on the way.
            if (!dataContext.myUsbDeviceDetected)
            {
                dataContext.myUsbDeviceDetected = FindTheHid();
            }
            // The IO read and write threads are started unconditionally, whether or not a device
            // was found. Any handles they use are opened later by FindTheHid.
            this.Read_IO_Report_Thread = new Thread(ReadIOReport);
            this.Write_IO_Report_Thread = new Thread(WriteIOReport);
            this.Read_IO_Report_Thread.Start();
            this.Write_IO_Report_Thread.Start();
            
            // The control interface gets its own reader and writer threads, separate from the IO
            // ones.
            this.Read_Control_Report_Thread = new Thread(ReadControlReport);
            this.Write_Control_Report_Thread = new Thread(WriteControlReport);
            this.Read_Control_Report_Thread.Start();
            this.Write_Control_Report_Thread.Start();


            //Make sure the timers exist

            this.Wiper0Timer = new System.Windows.Threading.DispatcherTimer();
            // The eight wiper timers all tick every 100 ms. They are only created and wired here
            // and are not started in this method.
            this.Wiper0Timer.Tick += new EventHandler(Wiper0Timer_Tick);
            this.Wiper0Timer.Interval = TimeSpan.FromMilliseconds(100.0);

            this.Wiper1Timer = new System.Windows.Threading.DispatcherTimer();
            this.Wiper1Timer.Tick += new EventHandler(Wiper1Timer_Tick);
            this.Wiper1Timer.Interval = TimeSpan.FromMilliseconds(100.0);

            this.Wiper2Timer = new System.Windows.Threading.DispatcherTimer();
            this.Wiper2Timer.Tick += new EventHandler(Wiper2Timer_Tick);
            this.Wiper2Timer.Interval = TimeSpan.FromMilliseconds(100.0);

            this.Wiper3Timer = new System.Windows.Threading.DispatcherTimer();
            this.Wiper3Timer.Tick += new EventHandler(Wiper3Timer_Tick);
            this.Wiper3Timer.Interval = TimeSpan.FromMilliseconds(100.0);

            this.iHHSMcuDac0WiperTimer = new System.Windows.Threading.DispatcherTimer();
            this.iHHSMcuDac0WiperTimer.Tick += new EventHandler(iHHSMCUDACWiperTimer_Tick);
            this.iHHSMcuDac0WiperTimer.Interval = TimeSpan.FromMilliseconds(100.0);

            this.iHHSWiper0Timer = new System.Windows.Threading.DispatcherTimer();
            this.iHHSWiper0Timer.Tick += new EventHandler(iHHSWiper0Timer_Tick);
            this.iHHSWiper0Timer.Interval = TimeSpan.FromMilliseconds(100.0);

            this.iHHSWiper1Timer = new System.Windows.Threading.DispatcherTimer();
            this.iHHSWiper1Timer.Tick += new EventHandler(iHHSWiper1Timer_Tick);
            this.iHHSWiper1Timer.Interval = TimeSpan.FromMilliseconds(100.0);

            this.iHHSWiper2Timer = new System.Windows.Threading.DispatcherTimer();
            this.iHHSWiper2Timer.Tick += new EventHandler(iHHSWiper2Timer_Tick);
            this.iHHSWiper2Timer.Interval = TimeSpan.FromMilliseconds(100.0);

            this.iHHSWiper3Timer = new System.Windows.Threading.DispatcherTimer();
            this.iHHSWiper3Timer.Tick += new EventHandler(iHHSWiper3Timer_Tick);
            this.iHHSWiper3Timer.Interval = TimeSpan.FromMilliseconds(100.0);

            // Run the timer to check for received HID reports
            this.dispatcherTimer = new System.Windows.Threading.DispatcherTimer();
            // The main timer begins at 10 ms. dispatcherTimer_Tick resets the interval on every
            // tick and can stretch it, for example to 200 ms after an FPGA reset.
            this.dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            this.dispatcherTimer.Interval = TimeSpan.FromMilliseconds(10.0);
            // dispatcherTimer is the only timer started here. The refresh timer and the wiper
            // timers stay stopped until other code starts them.
            this.dispatcherTimer.Start();

            // Every 100 ms while running, refreshTimer_Tick asks for device status when the USB
            // link is idle. It is not started here.
            this.refreshTimer = new System.Windows.Threading.DispatcherTimer();
            this.refreshTimer.Tick += new EventHandler(refreshTimer_Tick);
            this.refreshTimer.Interval = TimeSpan.FromMilliseconds(100);
        }

        /// <summary>
        /// Rescans all present HID devices from scratch. It first closes every handle and clears
        /// the detection flags. Then it opens each HID path with no access rights to read its
        /// attributes. For each path whose vendor and product IDs match, it opens overlapped read
        /// and plain write handles. For a composite device these handles go to the interface slot
        /// named in the path, and for a single-interface device to the IO slot. The return value is
        /// dataContext.myUsbDeviceDetected. Exceptions are shown in a message box and then
        /// rethrown.
        /// </summary>
        private bool FindTheHid()
        {
            bool deviceFound = false;
            // FindDeviceFromGuid fills up to 128 path slots. Slots left null are skipped in the
            // loop below.
            String[] devicePathName = new String[128];
            System.Guid hidGuid = System.Guid.Empty;
            Int32 memberIndex = 0;
            // A device matches only when its attributes carry exactly this product ID and the
            // vendor ID below.
            Int32 myProductId = 0x5750;
            Int32 myVendorId = 0x0483;
            bool hidHandleOpened = false;
            // Passed as the buffer size argument to the string descriptor reads.
            Int32 NumberOfBuffers = 200;
            String Report = "";
            Boolean result = false;

            try
            {
                dataContext.myUsbDeviceDetected = false;
                // Closing first means a rescan never leaves handles from an earlier connection
                // open alongside the new ones.
                this.CloseCommunications();

                dataContext.iSADeviceDetected = false;
                dataContext.iHHSDeviceDetected = false;
                // Both device-type flags and the selection flag are cleared, so only the type
                // found in this scan stays set afterwards.
                dataContext.iSA240DeviceSelected = false;

                // Get the device's GUID
                Hid.HidD_GetHidGuid(ref hidGuid);

                // Get a list of all USB devices
                deviceFound = MyDeviceManagement.FindDeviceFromGuid(hidGuid, ref devicePathName);
                // With no HID devices present, the loop is skipped and the method returns false.
                if (deviceFound)
                {
                    memberIndex = 0;
                    // Walks all 128 slots, including the null ones after the last path. Each
                    // matching device overwrites myDevicePathName, so the last match in list order
                    // is kept.
                    do
                    {
                        // A null slot means there is no path at that index.
                        if (devicePathName[memberIndex] != null)
                        {
                            // Open without read/write access, just to query the attributes
                            hidHandle = FileIO.CreateFile(devicePathName[memberIndex], 0, 3, IntPtr.Zero, 3, 0, 0);
                            // Paths that cannot be opened, for example ones that other processes
                            // hold exclusively, are skipped without closing anything.
                            if (!hidHandle.IsInvalid)
                            {
                                // HidD_GetAttributes reads the caller-set Size field as the
                                // structure size, so it must be filled in before the call.
                                MyHid.DeviceAttributes.Size = Marshal.SizeOf(MyHid.DeviceAttributes);
                                hidHandleOpened = Hid.HidD_GetAttributes(hidHandle, ref MyHid.DeviceAttributes);

                                if (hidHandleOpened)
                                {
                                    // Both IDs must match. A device that has the right vendor ID
                                    // but a different product ID is closed and skipped.
                                    if (MyHid.DeviceAttributes.VendorID == myVendorId &&
                                        MyHid.DeviceAttributes.ProductID == myProductId)
                                    {
                                        dataContext.myUsbDeviceDetected = true; // we found out USB device
                                        // The read and write handles below open myDevicePathName,
                                        // so it must be set to this path before the per-interface
                                        // opens.
                                        myDevicePathName = devicePathName[memberIndex];
                                        // Capabilities supply the input and output report byte
                                        // lengths used to size the per-interface buffers.
                                        MyHid.Capabilities = MyHid.GetDeviceCapabilities(hidHandle);
                                        this.hidUsage = MyHid.GetHidUsage(MyHid.Capabilities);
                                        String myWrittenHidName = null;
                                        // String index 5 is read into Report, which then builds up
                                        // a description of the device.
                                        if (MyHid.GetIndexedString(hidHandle, 5, ref myWrittenHidName, NumberOfBuffers))
                                            Report = myWrittenHidName;

                                        // A composite device carries its interface number as "&mi_xx" in the path
                                        Int32 interfaceNumber = -1;
                                        // IndexOf returns -1 when "&mi_" is absent, which gives 3,
                                        // so the test below fails and the device is treated as
                                        // single-interface. For a path containing "...&mi_02#...",
                                        // the two characters after the marker are "02".
                                        Int32 interfaceIndex = devicePathName[memberIndex].ToLower().IndexOf("&mi_") + 4;
                                        // Any position above 4 means the marker was found
                                        // somewhere after the start of the path.
                                        if (interfaceIndex > 4)
                                        {
                                            String interfaceText = devicePathName[memberIndex].Substring(interfaceIndex, 2);
                                            // The interface number is parsed as hexadecimal, so
                                            // "02" becomes 2 and "0a" would become 10. Numbers
                                            // outside 0 to 2 fall through to the default case and
                                            // open nothing.
                                            if (Int32.TryParse(interfaceText, NumberStyles.HexNumber, null, out interfaceNumber))
                                            {
                                                // Any parsed interface number marks the device as
                                                // the composite iHHS type.
                                                dataContext.iHHSDeviceDetected = true;
                                                Report = String.Format("{0} {1:D2}", Report, interfaceNumber);
                                                String myReadHidName = null;
                                                if (MyHid.GetProductString(hidHandle, ref myReadHidName, NumberOfBuffers))
                                                {
                                                    Report = Report + " " + myReadHidName;
                                                    // Each interface number selects one set of handle
                                                    // and buffer fields: 0 for image, 1 for control, 2
                                                    // for IO. Composite devices list each interface as a
                                                    // separate HID path, so one scan can fill all three
                                                    // slots.
                                                    switch (interfaceNumber)
                                                    {
                                                        case 0:     // Image interface
                                                            // This handle is opened with access 0 and is kept
                                                            // only as a reference to the interface. Reports
                                                            // travel through the read and write handles below.
                                                            iHHS_Image_Handle = FileIO.CreateFile(devicePathName[memberIndex], 0, 3, IntPtr.Zero, 3, 0, 0);
                                                            InputReportByteLength[0] = MyHid.Capabilities.InputReportByteLength;
                                                            OutputReportByteLength[0] = MyHid.Capabilities.OutputReportByteLength;
                                                            // The buffers are allocated only once and are kept
                                                            // across rescans. Their size comes from the first
                                                            // device seen, and they survive CloseCommunications.
                                                            if (MyHid.Capabilities.InputReportByteLength > 0 && iHHSImageInputReport == null)
                                                                iHHSImageInputReport = new byte[MyHid.Capabilities.InputReportByteLength];
                                                            if (MyHid.Capabilities.OutputReportByteLength > 0 && iHHSImageOutputReport == null)
                                                                iHHSImageOutputReport = new byte[MyHid.Capabilities.OutputReportByteLength];
                                                            // Overlapped read handle, plain write handle
                                                            if (Image_readHandle == null || Image_readHandle.IsClosed)
                                                                Image_readHandle = FileIO.CreateFile(myDevicePathName, 0x80000000, 3, IntPtr.Zero, 3, 0x40000000, 0);
                                                            // Access 0x80000000 with flag 0x40000000 asks Win32
                                                            // for an overlapped read handle. The write handle,
                                                            // opened with access 0x40000000, is created only
                                                            // when the read handle is valid.
                                                            if (!Image_readHandle.IsInvalid)
                                                            {
                                                                if (Image_writeHandle == null || Image_writeHandle.IsClosed)
                                                                    Image_writeHandle = FileIO.CreateFile(myDevicePathName, 0x40000000, 3, IntPtr.Zero, 3, 0, 0);
                                                                // Flushing drops any reports the driver queued
                                                                // before this connection, so the reader threads
                                                                // start with fresh data.
                                                                MyHid.FlushQueue(Image_readHandle);
                                                            }
                                                            break;

                                                        case 1:     // Control interface
                                                            // Same steps as for the image interface, applied to
                                                            // the control slot at index 1.
                                                            iHHS_Control_Handle = FileIO.CreateFile(devicePathName[memberIndex], 0, 3, IntPtr.Zero, 3, 0, 0);
                                                            InputReportByteLength[1] = MyHid.Capabilities.InputReportByteLength;
                                                            OutputReportByteLength[1] = MyHid.Capabilities.OutputReportByteLength;
                                                            if (MyHid.Capabilities.InputReportByteLength > 0 && iHHSControlInputReport == null)
                                                                iHHSControlInputReport = new byte[MyHid.Capabilities.InputReportByteLength];
                                                            if (MyHid.Capabilities.OutputReportByteLength > 0 && iHHSControlOutputReport == null)
                                                                iHHSControlOutputReport = new byte[MyHid.Capabilities.OutputReportByteLength];
                                                            if (Control_readHandle == null || Control_readHandle.IsClosed)
                                                                Control_readHandle = FileIO.CreateFile(myDevicePathName, 0x80000000, 3, IntPtr.Zero, 3, 0x40000000, 0);
                                                            if (!Control_readHandle.IsInvalid)
                                                            {
                                                                if (Control_writeHandle == null || Control_writeHandle.IsClosed)
                                                                    Control_writeHandle = FileIO.CreateFile(myDevicePathName, 0x40000000, 3, IntPtr.Zero, 3, 0, 0);
                                                                MyHid.FlushQueue(Control_readHandle);
                                                            }
                                                            break;

                                                        case 2:     // IO interface
                                                            // The IO interface also updates the title, because
                                                            // it is the interface whose firmware string is read.
                                                            iHHS_IO_Handle = FileIO.CreateFile(devicePathName[memberIndex], 0, 3, IntPtr.Zero, 3, 0, 0);
                                                            String firmwareVersion = null;
                                                            MyHid.GetIndexedString(hidHandle, 3, ref firmwareVersion, NumberOfBuffers);
                                                            // Dispatcher.Invoke runs the title update on the UI
                                                            // thread and waits for it to finish. myReadHidName
                                                            // and firmwareVersion are captured as they are at
                                                            // that moment.
                                                            this.Dispatcher.Invoke(new Action(() =>
                                                            {
                                                                Title = windowTitle + " (Connected to: " + myReadHidName + ", firmware version " + firmwareVersion + ")";
                                                            }));
                                                            // Same buffer and handle steps as the other
                                                            // interfaces, using the IO slot at index 2.
                                                            InputReportByteLength[2] = MyHid.Capabilities.InputReportByteLength;
                                                            OutputReportByteLength[2] = MyHid.Capabilities.OutputReportByteLength;
                                                            if (MyHid.Capabilities.InputReportByteLength > 0 && iHHSInputReport == null)
                                                                iHHSInputReport = new byte[MyHid.Capabilities.InputReportByteLength];
                                                            if (MyHid.Capabilities.OutputReportByteLength > 0 && iHHSOutputReport == null)
                                                                iHHSOutputReport = new byte[MyHid.Capabilities.OutputReportByteLength];
                                                            if (IO_readHandle == null || IO_readHandle.IsClosed)
                                                                IO_readHandle = FileIO.CreateFile(myDevicePathName, 0x80000000, 3, IntPtr.Zero, 3, 0x40000000, 0);
                                                            if (!IO_readHandle.IsInvalid)
                                                            {
                                                                if (IO_writeHandle == null || IO_writeHandle.IsClosed)
                                                                    IO_writeHandle = FileIO.CreateFile(myDevicePathName, 0x40000000, 3, IntPtr.Zero, 3, 0, 0);
                                                                MyHid.FlushQueue(IO_readHandle);
                                                            }
                                                            break;

                                                        default:
                                                            break;
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Single interface device
                                            dataContext.iSADeviceDetected = true;
                                            // A device without "&mi_" in its path is treated as
                                            // the single-interface type. It uses only the IO slot
                                            // and IO buffers, so the IO threads serve both device
                                            // types.
                                            String myReadHidName = null;
                                            if (MyHid.GetProductString(hidHandle, ref myReadHidName, NumberOfBuffers))
                                            {
                                                // Handles are opened only if the product string can
                                                // be read. If that read fails, the device is
                                                // detected but no handles are opened.
                                                iHHS_IO_Handle = FileIO.CreateFile(devicePathName[memberIndex], 0, 3, IntPtr.Zero, 3, 0, 0);
                                                String firmwareVersion = null;
                                                MyHid.GetIndexedString(hidHandle, 3, ref firmwareVersion, NumberOfBuffers);
                                                this.Dispatcher.Invoke(new Action(() =>
                                                {
                                                    Title = windowTitle + " (Connected to: " + myReadHidName + ", firmware version " + firmwareVersion + ")";
                                                }));
                                                // The LED turns red when this device type connects.
                                                // CloseCommunications turns it dark red again on
                                                // disconnect.
                                                this.Dispatcher.Invoke(new Action(() =>
                                                {
                                                    UsbLed.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
                                                }));
                                                InputReportByteLength[2] = MyHid.Capabilities.InputReportByteLength;
                                                OutputReportByteLength[2] = MyHid.Capabilities.OutputReportByteLength;
                                                if (MyHid.Capabilities.InputReportByteLength > 0 && iHHSInputReport == null)
                                                    iHHSInputReport = new byte[MyHid.Capabilities.InputReportByteLength];
                                                if (MyHid.Capabilities.OutputReportByteLength > 0 && iHHSOutputReport == null)
                                                    iHHSOutputReport = new byte[MyHid.Capabilities.OutputReportByteLength];
                                                if (IO_readHandle == null || IO_readHandle.IsClosed)
                                                    IO_readHandle = FileIO.CreateFile(myDevicePathName, 0x80000000, 3, IntPtr.Zero, 3, 0x40000000, 0);
                                                if (!IO_readHandle.IsInvalid)
                                                {
                                                    if (IO_writeHandle == null || IO_writeHandle.IsClosed)
                                                        IO_writeHandle = FileIO.CreateFile(myDevicePathName, 0x40000000, 3, IntPtr.Zero, 3, 0, 0);
                                                    MyHid.FlushQueue(IO_readHandle);
                                                }
                                            }
                                        }
                                        // The attribute-query handle is closed whenever a match is
                                        // handled. The per-interface handles opened above stay
                                        // open.
                                        this.hidHandle.Close();
                                    }
                                    else
                                    {
                                        this.hidHandle.Close();
                                    }
                                }
                                else
                                {
                                    // There was a problem in retrieving the information
                                    this.hidHandle.Close();
                                }
                            }
                        }
                        // The index advances even for null slots, so the loop ends only after
                        // visiting all 128 entries.
                        memberIndex = memberIndex + 1;
                    } while (memberIndex != devicePathName.Length);
                }

                // Registration for notifications happens only once. After the first success
                // deviceNotificationHandle is non-zero, and later rescans skip this step.
                if ((dataContext.myUsbDeviceDetected == true) && (this.deviceNotificationHandle == IntPtr.Zero))
                {
                    // Make sure a device notification handle is running for later plug and unplug events.
                    result = MyDeviceManagement.RegisterForDeviceNotifications(
                    myDevicePathName, hwndSource.Handle, hidGuid, ref this.deviceNotificationHandle);
                }
            }
            catch (Exception ex)
            {
                DisplayException(this.Name, ex);
                // Rethrowing after the message box lets the caller see the failure. WndProc
                // catches it and shows it again, while Window_Loaded lets it propagate.
                throw;
            }
            // The result reflects only the last scan, because the flag was cleared at the start.
            return dataContext.myUsbDeviceDetected;
        }

        /// <summary>
        /// Asks the HID driver how many input report buffers it keeps for hidHandle. The count
        /// stays in a local variable. Exceptions are shown and then rethrown.
        /// </summary>
        private void GetInputReportBufferSize()
        {
            Int32 NumberOfInputBuffers = 0;
            try
            {
                MyHid.GetNumberOfInputBuffers(hidHandle, ref NumberOfInputBuffers);
            }
            catch (Exception ex)
            {
                DisplayException(this.Name, ex);
                throw;
            }
        }

        /// <summary>
        /// Shows one modal message box with the exception text, the module name passed in and the
        /// name of the method that threw. The call blocks the calling thread until the user clicks
        /// OK. It is static, so it can be called without a window instance.
        /// </summary>
        internal static void DisplayException(string moduleName, Exception e)
        {
            string mess = null;
            string caption = null;
            // TargetSite names the method where the exception was thrown, which can be deeper than
            // the method that caught it.
            mess = "Exception: " + e.Message + "\r\n" + "Module: " + moduleName + "\r\n" + "Method: " + e.TargetSite.Name;
            caption = "Unexpected Exception";
            MessageBox.Show(mess, caption, MessageBoxButton.OK);
        }
        /// <summary>
        /// Close the handle referenced. If the handle is invalid, then just return. 
        /// </summary>
        /// <param name="theHandle">SafeFileHandle.</param>
        private void CloseHandle(SafeFileHandle theHandle)
        {
            try
            {
                if (theHandle != null)
                {
                    // An invalid handle was never opened, so there is nothing to flush or close.
                    if (theHandle.IsInvalid)
                    {
                        // Handle not known and invalid, just return. 
                    }
                    else
                    {
                        // Flushing a handle that is still open discards any queued reports before
                        // it closes. Close on a SafeHandle that is already closed has no effect,
                        // so calling it again is harmless.
                        if (!theHandle.IsClosed)
                        {
                            MyHid.FlushQueue(theHandle);
                        }
                        theHandle.Close();
                    }
                } 
            }
            catch (Exception ex)
            {
                DisplayException(this.Name, ex);
                throw;
            }
        }

        /// <summary>
        /// Closes every handle the scan may have opened: the query handle, the three interface
        /// handles and the six read and write handles. Null or invalid ones are skipped by
        /// CloseHandle. The flags are cleared and the UI updated only if all closes succeed,
        /// because an exception is rethrown before those steps. Both UI updates go through
        /// Dispatcher.Invoke, because the method is also called from OnReadTimeout, which runs
        /// outside the UI thread.
        /// </summary>
        private void CloseCommunications()
        {
            try
            {
                CloseHandle(hidHandle);
                CloseHandle(this.iHHS_IO_Handle);
                CloseHandle(this.iHHS_Control_Handle);
                CloseHandle(this.iHHS_Image_Handle);
                CloseHandle(this.IO_writeHandle);
                CloseHandle(this.IO_readHandle);
                CloseHandle(this.Control_writeHandle);
                CloseHandle(this.Control_readHandle);
                CloseHandle(this.Image_writeHandle);
                CloseHandle(this.Image_readHandle);
            }
            catch (Exception ex)
            {
                DisplayException(this.Name, ex);
                throw;
            }
            // Clearing myUsbDeviceDetected lets the next arrival or node-change event trigger a
            // rescan in WndProc.
            dataContext.myUsbDeviceDetected = false;
            dataContext.iHHSDeviceDetected = false;
            dataContext.iSADeviceDetected = false;

            this.Dispatcher.Invoke(new Action(() =>
            {
                Title = windowTitle + " (Not connected)";
            }));
            this.Dispatcher.Invoke(new Action(() =>
            {
                UsbLed.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.DarkRed);
            }));
        }

        /// <summary>
        /// Stops the main timer first, so that no tick starts a new transfer while the handles are
        /// being closed. The handles are closed before the threads are aborted, so any read or
        /// write those threads have pending is on a handle that is already closed.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            this.dispatcherTimer.Stop();
            this.CloseCommunications();
            this.Read_IO_Report_Thread.Abort();
            this.Write_IO_Report_Thread.Abort();
            this.Read_Control_Report_Thread.Abort();
            this.Write_Control_Report_Thread.Abort();
            return;
        }

        /// <summary>
        /// Requests a status update only when the USB state machine is idle and automatic requests
        /// are not blocked. This keeps the periodic status request from interleaving with a
        /// transfer in progress.
        /// </summary>
        private void refreshTimer_Tick(object sender, EventArgs e)
        {
            if (this.usbState == usbStateEnum.IDLE && BlockAutoStatusRequests==false)
            {
                this.iHHSRequestStatus();
            }
        }

        /// <summary>
        /// Runs one step of the DDS send or read sequence per tick. The send sequence goes
        /// ResetFPGA, CtrlRegs, four ChannelLowerRegs steps, four ChannelUpperRegs steps, then
        /// Done. The read sequence goes CtrlRegs, four ChannelLowerRegs steps, then Done. Starting
        /// a send at ResetFPGA takes ten ticks. Read steps run only after all send steps are done
        /// and no responses are pending.
        /// </summary>
        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            // Stopping the timer here and restarting it at the end means the next interval counts
            // from the end of this tick's work, and each step can choose its own delay.
            this.dispatcherTimer.Stop();

            TimeSpan nextEventTime = TimeSpan.FromMilliseconds(10.0);

            // Refresh the synthesizer list above the tabs
            this.PopulateSynthesizerComboBox();

            // Refresh the list of synthesizers under the COMBO tab
            this.RefreshSynthesizerSelection(false);

            // Initialize the combo boxes for the DDS channel properties -- this needs to happen once
            if (!this.CombosUpdated)
                this.CombosUpdated = this.UpdateFR1ComboBoxes(true);

            // While WRITE_IO_REPORT is set, an earlier report is still in flight. The tick skips
            // the state machines and only reschedules.
            if (WRITE_IO_REPORT != true)  // Don't mess with anything while we are waiting for a USB response
            {
                
                switch (this.DDSsendState.Action)
                {
                    case stateVariables.ActionEnum.ResetFPGA:
                        if (this.dataContext.iHHSDeviceDetected)
                            nextEventTime = TimeSpan.FromMilliseconds(200.0);
                        this.iHHSResetFPGA();  
                        DDSsendState.Action = stateVariables.ActionEnum.CtrlRegs;  
                        break;
                    case stateVariables.ActionEnum.CtrlRegs:
                        // map and storeToFlash in DDSsendState apply to every send step of the
                        // sequence.
                        this.SendDdsCtrl((byte)this.DDSsendState.map, this.DDSsendState.storeToFlash);
                        this.DDSsendState.channel = 0;
                        DDSsendState.Action = stateVariables.ActionEnum.ChannelLowerRegs;  // Advance to the next step because of the action state switch statement
                        break;
                    case stateVariables.ActionEnum.ChannelLowerRegs:
                        // The channel index runs from 0 to 3, one channel per tick. The false
                        // argument selects the lower register block of that channel.
                        this.SendDdsChan((byte)this.DDSsendState.channel, (byte)this.DDSsendState.map, false, this.DDSsendState.storeToFlash);
                        this.DDSsendState.channel++; 
                        // After channel 3 the index wraps to 0 and the sequence moves on to the
                        // upper registers. For example, channels 0, 1, 2 and 3 take four ticks.
                        if (this.DDSsendState.channel >= 4)
                        {
                            this.DDSsendState.channel = 0;
                            DDSsendState.Action = stateVariables.ActionEnum.ChannelUpperRegs;  // Advance to the next step because of the action state switch statement
                        }
                        break;
                    case stateVariables.ActionEnum.ChannelUpperRegs:
                        // The true argument selects the upper register block, sent again for
                        // channels 0 through 3 over four ticks.
                        this.SendDdsChan((byte)this.DDSsendState.channel, (byte)this.DDSsendState.map, true, this.DDSsendState.storeToFlash);
                        this.DDSsendState.channel++;
                        if (this.DDSsendState.channel >= 4)
                        {
                            this.DDSsendState.channel=0;
                            this.DDSsendState.Action = stateVariables.ActionEnum.Done; // Advance to the next step because of the action state switch statement
                        }
                        break;
                    default:  // We are already done with all the writes, so continue with any pending reads
                        // Any other send state, Done included, is treated as Done, so the send
                        // machine stays at rest until other code sets a new Action.
                        DDSsendState.Action=stateVariables.ActionEnum.Done;
                        // A read step starts only when USBResponsesExpected is zero, so each read
                        // request waits until the previous reply has been counted in.
                        if ((this.USBResponsesExpected == 0) && (this.DDSreadState.Action != stateVariables.ActionEnum.Done))
                        {
                            switch (this.DDSreadState.Action)
                            {
                                case stateVariables.ActionEnum.CtrlRegs:
                                    // Requests the control registers, then moves to the
                                    // per-channel reads on the next tick.
                                    this.ReadDDSCtrl(); //Start transfer of data from the device.
                                    this.DDSreadState.channel = 0;
                                    this.DDSreadState.Action = stateVariables.ActionEnum.ChannelLowerRegs;  // Advance to the next step because of the switch statement
                                    break;
                                case stateVariables.ActionEnum.ChannelLowerRegs:
                                    this.ReadDDSChan((byte)this.DDSreadState.channel);
                                    this.DDSreadState.channel++;
                                    // After channels 0 through 3 have been requested, the read
                                    // sequence ends. There is no upper-register read step.
                                    if (this.DDSreadState.channel >= 4)
                                    {
                                        this.DDSreadState.channel = 0;
                                        this.DDSreadState.Action = stateVariables.ActionEnum.Done; 
                                    }
                                    break;
                                default:
                                    // A read state other than CtrlRegs or ChannelLowerRegs leaves
                                    // the read machine where it is and keeps the send machine at
                                    // Done.
                                    this.DDSsendState.Action = stateVariables.ActionEnum.Done;
                                    break;
                            }
                        }
                        break;
                }
            }
            // Restarts with 10 ms, or 200 ms if this tick reset the FPGA on the composite device.
            this.dispatcherTimer.Interval = nextEventTime;
            this.dispatcherTimer.Start();
        }

        /// <summary>
        /// The ElapsedEventArgs signature matches a System.Timers.Timer Elapsed handler, which runs
        /// on a thread-pool thread. The message box is therefore shown through Dispatcher.Invoke.
        /// Communications are closed before the message appears.
        /// </summary>
        private void OnReadTimeout(Object source, ElapsedEventArgs e)
        {
            // Shut down and display timeout
            this.CloseCommunications();
            string message = null;
            string caption = null;
            message = "USB read timed out";
            caption = "Unexpected Exception";
            this.Dispatcher.Invoke(new Action(() =>
                                {
                                MessageBox.Show(message, caption, MessageBoxButton.OK);
                                }));
        }

        /// <summary>
        /// Decodes register values sent back by the device. The low 8 bits of address give the
        /// first register number, and the high 8 bits carry channel-enable bits. length counts
        /// 32-bit registers, not bytes. Values are read four bytes each, least significant first,
        /// starting at data[DDS.DATA_0], and stored into consecutive registers in dataContext. For
        /// example, the bytes 0x78 0x56 0x34 0x12 become 0x12345678.
        /// </summary>
        private void UpdateDDS(ushort address, ushort length, byte[] data)
        {
            // A zero length returns before the channel tab changes.
            if (length == 0)
                return;

            // There is more information in the address tag about which selection if active, but we
            // really only decode it for the selection process, not the processing of the registers
            byte selection = (byte)(address >> 8);
            // The lower 8 bits is all this processing routine really needs to know besides the bytes it is receiving in the packet
            byte channel=0;
            // From here on, address holds only the register number, and the switch below compares
            // against that.
            address &= 0xFF;

            // The checks run from channel 3 down to channel 0, so the lowest enabled channel wins.
            // If the bits for channels 1 and 3 are both set, channel ends as 1. If no bit is set,
            // channel stays 0.
            if ((selection&DDS.CSR_CHANNEL3_ENABLE) != 0)
                channel = 3;
            if ((selection&DDS.CSR_CHANNEL2_ENABLE) != 0)
                channel = 2;
            if ((selection&DDS.CSR_CHANNEL1_ENABLE) != 0)
                channel = 1;
            if ((selection&DDS.CSR_CHANNEL0_ENABLE) != 0)
                channel = 0;

            // Moves the channel tab to the decoded channel on the UI thread, so the displayed tab
            // follows the data being received.
            this.Dispatcher.Invoke(new Action(() =>
            {
                this.DDSChannelTabControl.SelectedIndex = channel;
            }));
            
            // This isn't really needed for the control register data, but we got it so might as well.
            for (ushort i = DDS.DATA_0; length > 0; length--)
            {
                // Assembles a little-endian 32-bit value from four bytes at index i. Index i then
                // advances by 4, so the nth register is read from DDS.DATA_0 + 4n.
                uint dataValue = (uint) (data[i] + ((UInt32)data[i + 1] << 8) + ((UInt32)data[i + 2] << 16) + ((UInt32)data[i + 3] << 24));
                i += 4;
                // address increments after each value, so one packet fills a run of consecutive
                // registers. A register number with no case is skipped but still uses its four
                // bytes.
                switch(address++)
                {
                    case DDS.Reg_CSR:
                        this.dataContext.ControlRegisters.CSR_Reg = dataValue;
                        // Only CSR is also shown in a text box. dataValue is declared inside the
                        // loop, so each lambda captures that iteration's value.
                        this.Dispatcher.Invoke(new Action(() => { this.CSRtextBox.Text = dataValue.ToString("X2"); }));
                        break;
                    case DDS.Reg_FR1:
                        this.dataContext.ControlRegisters.FR1_Reg = dataValue;
                        break;
                    case DDS.Reg_FR2:
                        this.dataContext.ControlRegisters.FR2_Reg = dataValue;
                        break;
                    case DDS.Reg_CFR:
                        // From CFR onward, the registers belong to a single channel and are stored
                        // under the channel decoded from the selection bits. Control registers are
                        // shared and ignore the channel.
                        this.dataContext.DDSChannels[channel].Channel_Registers.CFR_Reg = dataValue;
                        break;
                    case DDS.Reg_CFTW0:
                        this.dataContext.DDSChannels[channel].Channel_Registers.CFTW0_Reg = dataValue;
                        break;
                    case DDS.Reg_CPOW0:
                        this.dataContext.DDSChannels[channel].Channel_Registers.CPOW0_Reg = dataValue;
                        break;
                    case DDS.Reg_ACR:
                        this.dataContext.DDSChannels[channel].Channel_Registers.ACR_Reg = dataValue;
                        break;
                    case DDS.Reg_LSRR:
                        this.dataContext.DDSChannels[channel].Channel_Registers.LSRR_Reg = dataValue;
                        break;
                    case DDS.Reg_RDW:
                        this.dataContext.DDSChannels[channel].Channel_Registers.RDW_Reg = dataValue;
                        break;
                    case DDS.Reg_FDW:
                        this.dataContext.DDSChannels[channel].Channel_Registers.FDW_Reg = dataValue;
                        break;
                    case DDS.Reg_CW1:
                        this.dataContext.DDSChannels[channel].Channel_Registers.CW1_Reg = dataValue;
                        break;
                    case DDS.Reg_CW2:
                        this.dataContext.DDSChannels[channel].Channel_Registers.CW2_Reg = dataValue;
                        break;
                    case DDS.Reg_CW3:
                        this.dataContext.DDSChannels[channel].Channel_Registers.CW3_Reg = dataValue;
                        break;
                    case DDS.Reg_CW4:
                        this.dataContext.DDSChannels[channel].Channel_Registers.CW4_Reg = dataValue;
                        break;
                    case DDS.Reg_CW5:
                        this.dataContext.DDSChannels[channel].Channel_Registers.CW5_Reg = dataValue;
                        break;
                    case DDS.Reg_CW6:
                        this.dataContext.DDSChannels[channel].Channel_Registers.CW6_Reg = dataValue;
                        break;
                    case DDS.Reg_CW7:
                        this.dataContext.DDSChannels[channel].Channel_Registers.CW7_Reg = dataValue;
                        break;
                    case DDS.Reg_CW8:
                        this.dataContext.DDSChannels[channel].Channel_Registers.CW8_Reg = dataValue;
                        break;
                    case DDS.Reg_CW9:
                        this.dataContext.DDSChannels[channel].Channel_Registers.CW9_Reg = dataValue;
                        break;
                    case DDS.Reg_CW10:
                        this.dataContext.DDSChannels[channel].Channel_Registers.CW10_Reg = dataValue;
                        break;
                    case DDS.Reg_CW11:
                        this.dataContext.DDSChannels[channel].Channel_Registers.CW11_Reg = dataValue;
                        break;
                    case DDS.Reg_CW12:
                        this.dataContext.DDSChannels[channel].Channel_Registers.CW12_Reg = dataValue;
                        break;
                    case DDS.Reg_CW13:
                        this.dataContext.DDSChannels[channel].Channel_Registers.CW13_Reg = dataValue;
                        break;
                    case DDS.Reg_CW14:
                        this.dataContext.DDSChannels[channel].Channel_Registers.CW14_Reg = dataValue;
                        break;
                    case DDS.Reg_CW15:
                        this.dataContext.DDSChannels[channel].Channel_Registers.CW15_Reg = dataValue;
                        break;

                }
            }
        }

    }
}
