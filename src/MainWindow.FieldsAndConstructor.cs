/*
 * Holds the main window's shared state: dispatcher timers, worker threads, HID file handles and
 * report buffers, pending-report flags and counters, DDS send and read state, and bookkeeping for
 * streaming up to two files with checksums. The constructor first puts both DDS states and the
 * report flags into a quiet state. It then calls InitializeComponent and takes the ProfileList
 * from the window's DataContext. Next it shows or hides each of four channel tabs from that data,
 * hides five optional controls, and leaves the USB state idle. The order matters, because the
 * channel loop dereferences dataContext, which only has a value once the component is initialized.
 */
using System;
using System.Linq;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32.SafeHandles;
using System.Media;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using System.Xml.XPath;
using System.Windows.Threading;
using System.Windows.Interop;
using Microsoft.Win32;
using System.Runtime.Serialization.Formatters.Binary;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace iHHSApplication
{
    /// <summary>
    /// The entire iHHS tool GUI and functionality are implemented in this class.
    /// </summary>
    public partial class MainWindow : System.Windows.Window, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector
    {

        #region IDispatcherTimers
        //IDispatcherTimers
       
        private DispatcherTimer dispatcherTimer = null;

        private DispatcherTimer Wiper0Timer = null;

        private DispatcherTimer Wiper1Timer = null;

        private DispatcherTimer Wiper2Timer = null;

        private DispatcherTimer Wiper3Timer = null;

        private DispatcherTimer iHHSMcuDac0WiperTimer = null;

        private DispatcherTimer iHHSWiper0Timer = null;

        private DispatcherTimer iHHSWiper1Timer = null;

        private DispatcherTimer iHHSWiper2Timer = null;

        private DispatcherTimer iHHSWiper3Timer = null;
        private DispatcherTimer refreshTimer = null;

        #endregion IDispatcherTimers

        #region DeviceManagementVariables

        //Permission to flip between autoupdate for status of HHS control or not

        private bool BlockAutoStatusRequests = false;
        private bool CombosUpdated = false;
        //DeviceManagement
        private string windowTitle;
        private System.Threading.Thread Read_IO_Report_Thread = null;
        private System.Threading.Thread Write_IO_Report_Thread = null;
        private System.Threading.Thread Read_Control_Report_Thread = null;
        private System.Threading.Thread Write_Control_Report_Thread = null;
        #endregion DeviceManagementVariables

        #region Variables

        #region DeviceManagement
        //DeviceManagement
        private UsbDetector usbDetector;
        private IntPtr deviceNotificationHandle;
        private Microsoft.Win32.SafeHandles.SafeFileHandle hidHandle;                       //A USB connection to one HID device
        private Microsoft.Win32.SafeHandles.SafeFileHandle iHHS_Image_Handle;               //A USB connection to one HID device
        private Microsoft.Win32.SafeHandles.SafeFileHandle iHHS_Control_Handle;               //A USB connection to one HID device
        private Microsoft.Win32.SafeHandles.SafeFileHandle iHHS_IO_Handle;               //A USB connection to one HID device
        private Microsoft.Win32.SafeHandles.SafeFileHandle IO_readHandle = null;
        private Microsoft.Win32.SafeHandles.SafeFileHandle IO_writeHandle = null;
        private Microsoft.Win32.SafeHandles.SafeFileHandle Control_readHandle = null;
        private Microsoft.Win32.SafeHandles.SafeFileHandle Control_writeHandle = null;
        private Microsoft.Win32.SafeHandles.SafeFileHandle Image_readHandle = null;
        private Microsoft.Win32.SafeHandles.SafeFileHandle Image_writeHandle = null;
        private string hidUsage;
        private string myDevicePathName;
        private System.Windows.Interop.HwndSource hwndSource;
        //HID
        private GenericHid.Debugging MyDebugging = new GenericHid.Debugging();
        private GenericHid.DeviceManagement MyDeviceManagement = new GenericHid.DeviceManagement();
        private GenericHid.Hid MyHid = new GenericHid.Hid();
        /// <summary>
        /// Each array holds four report lengths; nothing in the constructor fills them, so they
        /// start at zero.
        /// </summary>
        private short[] InputReportByteLength = new short[4];
        private short[] OutputReportByteLength = new short[4];
        private byte[] iHHSInputReport;     //A report from the devices
        private byte[] iHHSOutputReport;     //A report to the devices

        // New iHHS 07-03-2012

        private byte[] iHHSControlInputReport;     //A report from the devices
        private byte[] iHHSControlOutputReport;     //A report to the devices

        private byte[] iHHSImageInputReport;     //A report from the devices
        private byte[] iHHSImageOutputReport;     //A report to the devices

        private byte[] RefreshReport;
        private uint Device = 0;
        #endregion DeviceManagement


        /// <summary>
        /// A write flag, a read flag and an expected-response counter form the IO report
        /// bookkeeping; the three control-report fields below mirror them.
        /// </summary>
        private bool WRITE_IO_REPORT = false;
        private bool READ_IO_REPORT = false;
        private uint USBResponsesExpected = 0;

        private bool WRITE_CONTROL_REPORT = false;
        private bool READ_CONTROL_REPORT = false;
        private uint iHHSControlUSBResponsesExpected = 0;

        //DDS:
        private stateVariables DDSsendState;
        private stateVariables DDSreadState;
        private bool sliderDragStarted;
        private bool processSliderDataChanged;
        private usbStateEnum usbState;
        private ushort DownloadBankSelector = 0;
        private short numberOfUpdates;
        private long TotalNumberOfBytesToMove;
        private long BytesToDMA;
        private long usbBytesMoved;
        private bool m_Verify;
        private bool m_sendZeros;
        /// <summary>
        /// Declared volatile so every read fetches the current value rather than a cached one,
        /// which suits a field that more than one thread may touch without a lock.
        /// </summary>
        private volatile ushort ImageOutputState;
        private ushort calculatedBlockChecksum = 0;
        private ushort accumulatedBlockChecksum = 0;
        private int DMABlock = 0;
        private int block_retries = 0;
        private ushort downloadCheckSum = 0;
        /// <summary>
        /// These arrays and the three that follow each have two slots, so up to two files can be
        /// tracked side by side at matching indexes.
        /// </summary>
        private FileStream[] fileStream = new FileStream[2];
        private FileStream[] saveFileStream = new FileStream[2];

        private long[] FileSize = new long[2];
        private ushort[] calculatedFileChecksum = new ushort[2];
        private bool[] runEnableButton = new bool[2];
        /// <summary>
        /// A fixed 1024-byte scratch buffer; any single read into it must request at most 1024
        /// bytes.
        /// </summary>
        byte[] fileBuffer = new byte[1024];
        /// <summary>
        /// Win32 call that writes a file's 64-bit size for an open handle into lpFileSize; it
        /// returns false when the query fails, leaving the size unusable.
        /// </summary>
        [DllImport("kernel32.dll")]
        static extern bool GetFileSizeEx(IntPtr hFile, out long lpFileSize);

        /// <summary>
        /// C runtime byte comparison using the cdecl convention; it returns 0 when the first count
        /// bytes match, and count must not exceed either array's length.
        /// </summary>
        [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int memcmp(byte[] b1, byte[] b2, long count);

        #endregion Variables

        #region Data
        /// <summary>
        /// Publicly settable, so code outside the window can replace the profile data the
        /// constructor captured.
        /// </summary>
        public ProfileList dataContext { get; set; }
        #endregion Data

        #region Constructor
        /// <summary>
        /// Constructor of the <see cref="MainWindow"/> Class.
        /// The constructor initializes the GUI and the DDS state variables.
        /// </summary>
        public MainWindow()
        {
       

            // DirectDDS variables
            DDSsendState = new stateVariables();
            // Both state objects start as Done, on channel 0 and map 0, with flash storage off, so
            // neither holds a pending DDS action at startup.
            DDSsendState.Action = stateVariables.ActionEnum.Done;
            DDSsendState.channel = 0;
            DDSsendState.map = 0;
            DDSsendState.storeToFlash = false;
            DDSreadState = new stateVariables();
            DDSreadState.Action = stateVariables.ActionEnum.Done;
            DDSreadState.channel = 0;
            DDSreadState.map = 0;
            DDSreadState.storeToFlash = false;

            // Zero here means no device-change notification has been registered yet.
            deviceNotificationHandle = IntPtr.Zero;
            // These assignments repeat the field initializers, so the flags are false no matter
            // how the fields were declared.
            WRITE_IO_REPORT = false;
            READ_IO_REPORT = false;

            WRITE_CONTROL_REPORT = false;
            READ_CONTROL_REPORT = false;

            BlockAutoStatusRequests = false;

            Device = 0;
            InitializeComponent();

            // The cast throws if DataContext holds a different type; if DataContext is null,
            // dataContext becomes null and the loop below throws when it reads Channels.
            dataContext = (ProfileList)this.DataContext;
            usbDetector = new UsbDetector();

            // Indexes channels 0 to 3 directly, so Channels must have at least four entries. For
            // example, when channel 2's channelSelected is false, ShowChannelTab(2, false) is
            // called.
            for (int i = 0; i < 4; i++)
            {
                ShowChannelTab(i, dataContext.Channels[i].channelSelected);
            }

            // Every control is checked for null before it is hidden. Hidden keeps each control's
            // layout space, whereas Collapsed would remove it.
            if (SaveToFileButton != null)
            {
                SaveToFileButton.Visibility = Visibility.Hidden;
            }

            if (LoadFromFileButton != null)
            {
                LoadFromFileButton.Visibility = Visibility.Hidden;
            }

            if (StorePortDButton != null)
            {
                StorePortDButton.Visibility = Visibility.Hidden;
            }

            if (PortEBits != null)
            {
                PortEBits.Visibility = Visibility.Hidden;
            }

            if (GBiasControl != null)
            {
                GBiasControl.Visibility = Visibility.Hidden;
            }

            // Starts the USB state machine idle, after the UI is built.
            usbState = usbStateEnum.stateIdle;
        }

        #endregion Constructor

        #region Form Events

        /// <summary>
        /// Takes care of processing when the form is first loaded.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            // The base call raises the SourceInitialized event; the window's native handle exists
            // from this point on.
            base.OnSourceInitialized(e);
        }

        #endregion Form Events

       
    }
}
