#define GENERIC_HID
#define INCLUDE_EXTENDED_IO_SUPPORT
#define ALWAYS_UPDATE_AFTER_IO_ERROR
#define TRANSFER_IO_ERROR_INFO_VIA_MESSAGEBOX
#define INCLUDE_ASYNC_IO_FUNCTIONS
#define INCLUDE_IO_UPDATE_DURING_IO_ERROR

using System;
using System.Timers;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using GenericHid;
using System.Windows.Controls;
using DDSDeclarations;


#if USE_SERIAL_PORT
using iHHS_Utilities;
#else
#endif

namespace iHHSApplication
{
    public partial class MainWindow
    {
        // The shape of Hid.InputReportViaInterruptTransfer.Read, run asynchronously by the report threads.
        public delegate void ReadInputReportDelegate(SafeFileHandle hidHandle, SafeFileHandle readHandle, SafeFileHandle writeHandle, ref bool myDeviceDetected, ref byte[] readBuffer, ref bool success);
        public delegate void ReadControlInputReportDelegate(SafeFileHandle hidHandle, SafeFileHandle readHandle, SafeFileHandle writeHandle, ref bool myDeviceDetected, ref byte[] readBuffer, ref bool success);

#region IO
        void UpdatePortE(ushort dataValue)
        {

            if ((dataValue & DDS.M_P0) != 0)
                Dispatcher.Invoke(new Action(() => P0checkBox.IsChecked = true));
            else
                Dispatcher.Invoke(new Action(() => P0checkBox.IsChecked = false));

            if ((dataValue & DDS.M_P1) != 0)
                Dispatcher.Invoke(new Action(() => P1checkBox.IsChecked = true));
            else
                Dispatcher.Invoke(new Action(() => P1checkBox.IsChecked = false));

            if ((dataValue & DDS.M_P2) != 0)
                Dispatcher.Invoke(new Action(() => P2checkBox.IsChecked = true));
            else
                Dispatcher.Invoke(new Action(() => P2checkBox.IsChecked = false));

            if ((dataValue & DDS.M_P3) != 0)
                Dispatcher.Invoke(new Action(() => P3checkBox.IsChecked = true));
            else
                Dispatcher.Invoke(new Action(() => P3checkBox.IsChecked = false));

            if ((dataValue & DDS.P_SEL) != 0)
                Dispatcher.Invoke(new Action(() => P_SelcheckBox.IsChecked = true));
            else
                Dispatcher.Invoke(new Action(() => P_SelcheckBox.IsChecked = false));

            if ((dataValue & DDS.INT) != 0)
                Dispatcher.Invoke(new Action(() => INTcheckBox.IsChecked = true));
            else
                Dispatcher.Invoke(new Action(() => INTcheckBox.IsChecked = false));

            if ((dataValue & DDS.MTL) != 0)
                Dispatcher.Invoke(new Action(() => MTLcheckBox.IsChecked = true));
            else
                Dispatcher.Invoke(new Action(() => MTLcheckBox.IsChecked = false));

            if ((dataValue & DDS.HRP4_iSA) != 0)
                Dispatcher.Invoke(new Action(() => HRP4_iSAcheckBox.IsChecked = true));
            else
                Dispatcher.Invoke(new Action(() => HRP4_iSAcheckBox.IsChecked = false));

            if ((dataValue & DDS.HRP3_iSA) != 0)
                Dispatcher.Invoke(new Action(() => HRP3_iSAcheckBox.IsChecked = true));
            else
                Dispatcher.Invoke(new Action(() => HRP3_iSAcheckBox.IsChecked = false));

            if ((dataValue & DDS.HRP2_iSA) != 0)
                Dispatcher.Invoke(new Action(() => HRP2_iSAcheckBox.IsChecked = true));
            else
                Dispatcher.Invoke(new Action(() => HRP2_iSAcheckBox.IsChecked = false));

            if ((dataValue & DDS.HRP1_iSA) != 0)
                Dispatcher.Invoke(new Action(() => HRP1_iSAcheckBox.IsChecked = true));
            else
                Dispatcher.Invoke(new Action(() => HRP1_iSAcheckBox.IsChecked = false));

        }
#endregion

#region IO
        void UpdatePortF(ushort dataValue)
        {

            if ((dataValue & DDS.GBIAS_iHHS) != 0)
                Dispatcher.Invoke(new Action(() => iHHSGBiascheckBox.IsChecked = true));
            else
                Dispatcher.Invoke(new Action(() => iHHSGBiascheckBox.IsChecked = false));

            if ((dataValue & DDS.EXT_EN) != 0)
                Dispatcher.Invoke(new Action(() => Ext_EncheckBox.IsChecked = true));
            else
                Dispatcher.Invoke(new Action(() => Ext_EncheckBox.IsChecked = false));

            if ((dataValue & DDS.MdMx0) != 0)
                Dispatcher.Invoke(new Action(() => MdMx0checkBox.IsChecked = true));
            else
                Dispatcher.Invoke(new Action(() => MdMx0checkBox.IsChecked = false));

            if ((dataValue & DDS.MdMx1) != 0)
                Dispatcher.Invoke(new Action(() => MdMx1checkBox.IsChecked = true));
            else
                Dispatcher.Invoke(new Action(() => MdMx1checkBox.IsChecked = false));


            if ((dataValue & DDS.ACR4) != 0)
                Dispatcher.Invoke(new Action(() => ACR4checkBox.IsChecked = true));
            else
                Dispatcher.Invoke(new Action(() => ACR4checkBox.IsChecked = false));

            if ((dataValue & DDS.ACR5) != 0)
                Dispatcher.Invoke(new Action(() => ACR5checkBox.IsChecked = true));
            else
                Dispatcher.Invoke(new Action(() => ACR5checkBox.IsChecked = false));

            if ((dataValue & DDS.ACR6) != 0)
                Dispatcher.Invoke(new Action(() => ACR6checkBox.IsChecked = true));
            else
                Dispatcher.Invoke(new Action(() => ACR6checkBox.IsChecked = false));

            if ((dataValue & DDS.ACR7) != 0)
                Dispatcher.Invoke(new Action(() => ACR7checkBox.IsChecked = true));
            else
                Dispatcher.Invoke(new Action(() => ACR7checkBox.IsChecked = false));
        }
#endregion

#region IO
        void UpdatePortG(ushort dataValue)
        {

            if ((dataValue & DDS.DIO0) != 0)
                Dispatcher.Invoke(new Action(() => DIO0checkBox.IsChecked = true));
            else
                Dispatcher.Invoke(new Action(() => DIO0checkBox.IsChecked = false));

            if ((dataValue & DDS.DIO1) != 0)
                Dispatcher.Invoke(new Action(() => DIO1checkBox.IsChecked = true));
            else
                Dispatcher.Invoke(new Action(() => DIO1checkBox.IsChecked = false));

            if ((dataValue & DDS.DIO2) != 0)
                Dispatcher.Invoke(new Action(() => DIO2checkBox.IsChecked = true));
            else
                Dispatcher.Invoke(new Action(() => DIO2checkBox.IsChecked = false));

            if ((dataValue & DDS.DIO3) != 0)
                Dispatcher.Invoke(new Action(() => DIO3checkBox.IsChecked = true));
            else
                Dispatcher.Invoke(new Action(() => DIO3checkBox.IsChecked = false));

            if ((dataValue & DDS.DIO4) != 0)
                Dispatcher.Invoke(new Action(() => DIO4checkBox.IsChecked = true));
            else
                Dispatcher.Invoke(new Action(() => DIO4checkBox.IsChecked = false));

            if ((dataValue & DDS.DIO5) != 0)
                Dispatcher.Invoke(new Action(() => DIO5checkBox.IsChecked = true));
            else
                Dispatcher.Invoke(new Action(() => DIO5checkBox.IsChecked = false));

            if ((dataValue & DDS.DIO6) != 0)
                Dispatcher.Invoke(new Action(() => DIO6checkBox.IsChecked = true));
            else
                Dispatcher.Invoke(new Action(() => DIO6checkBox.IsChecked = false));

            if ((dataValue & DDS.DIO7) != 0)
                Dispatcher.Invoke(new Action(() => DIO7checkBox.IsChecked = true));
            else
                Dispatcher.Invoke(new Action(() => DIO7checkBox.IsChecked = false));

        }
#endregion

#region IO
        void UpdatePots(ushort Wiper, ushort NumWipers, byte[] data)
        {
            ushort DataIndex = DDS.DATA_0;

            // One data byte per wiper, for NumWipers wipers from Wiper on.
            for (; Wiper <= DDS.WIPER3 && NumWipers > 0; Wiper++, NumWipers--)
            {
                ushort dataValue = data[DataIndex++];

                switch (Wiper)
                {
                    case DDS.WIPER0:
                        Dispatcher.Invoke(new Action(() => DACWiper0Slider.Value = dataValue));
                        Dispatcher.Invoke(new Action(() => iHHSDACWiper0Slider.Value = (float)(100 * dataValue / 255f)));
                        break;
                    case DDS.WIPER1:
                        Dispatcher.Invoke(new Action(() => DACWiper1Slider.Value = dataValue));
                        Dispatcher.Invoke(new Action(() => iHHSDACWiper1Slider.Value = (float)(100 * dataValue / 255f)));
                        break;
                    case DDS.WIPER2:
                        Dispatcher.Invoke(new Action(() => DACWiper2Slider.Value = dataValue));
                        Dispatcher.Invoke(new Action(() => iHHSDACWiper2Slider.Value = (float)(2f + 1.2f * dataValue / 255f)));
                        break;
                    case DDS.WIPER3:
                        Dispatcher.Invoke(new Action(() => DACWiper3Slider.Value = dataValue));
                        Dispatcher.Invoke(new Action(() => iHHSDACWiper3Slider.Value = (float)(100 * dataValue / 255f)));
                        break;
                    default: break;
                }
                
            }
        }
#endregion

#region IO
        void UpdateMcuDac(ushort DAC, ushort dataValue)
        {
            switch (DAC)
            {
                case DDS.DAC0:
                    Dispatcher.Invoke(new Action(() => iHHSMCUDACSlider.Value = 10f * dataValue / 4095d));
                    break;
                default: break;
            }
        }
#endregion




#region Async_IO
        // Get the Response from Async Read
        private void GetIOInputReportData(IAsyncResult ar)
        {

            byte[] inputReportBuffer = null;
            bool success = false;

            try
            {

                MainWindow.ReadInputReportDelegate del = (MainWindow.ReadInputReportDelegate)ar.AsyncState;

                bool deviceDetected = dataContext.myUsbDeviceDetected;
                del.EndInvoke(ref deviceDetected, ref inputReportBuffer, ref success, ar);
                dataContext.myUsbDeviceDetected = deviceDetected;

                if (ar.IsCompleted)
                {
                    if (success == true && inputReportBuffer.Length > 0)
                    {
                        if (inputReportBuffer[0] == 0x01)		//Good - We are expecting a report response
                        {
                            byte Command = (byte)(inputReportBuffer[DDS.HEADER] & DDS.DEVICE_BITS);
                            ushort Length = (ushort)(inputReportBuffer[DDS.LENGTH_LOW] + ((inputReportBuffer[DDS.LENGTH_HI]) << 8));
                            ushort Address = (ushort)(inputReportBuffer[DDS.ADDR_LOW] + ((inputReportBuffer[DDS.ADDR_HI]) << 8));
                            inputReportBuffer[0] = 0;
                            if (Command == DDS.DEVICE_AD9959)		// Read DDS Config 
                            {
                                UpdateDDS(Address, (ushort)(Length / 4), inputReportBuffer);
                            }
                            if (Command == DDS.DEVICE_ANALOGS)             // Read Analog Inputs
                            {
                                UpdateAnalogs(Address, (ushort)(Length / 2), inputReportBuffer);
                            }
                            if (Command == DDS.DEVICE_AD5252)				// Read the Pots
                            {
                                UpdatePots(Address, Length, inputReportBuffer);
                            }
                            if (Command == DDS.DEVICE_MCU_DAC)             // Read the MCU DAC
                            {
                                ushort dataValue = (ushort)(inputReportBuffer[DDS.DATA_0] + ((inputReportBuffer[DDS.DATA_1]) << 8));
                                UpdateMcuDac(DDS.DAC0, dataValue);
                            }
                            if (Command == DDS.DEVICE_PORT_C)
                            {
                                ushort dataValue = (ushort)(inputReportBuffer[DDS.DATA_0] + ((inputReportBuffer[DDS.DATA_1]) << 8));
                                UpdatePortC(dataValue);
                            }
                            if (Command == DDS.DEVICE_PORT_D)
                            {
                                ushort dataValue = (ushort)(inputReportBuffer[DDS.DATA_0] + ((inputReportBuffer[DDS.DATA_1]) << 8));
                                UpdatePortD(dataValue);
                            }
                            if (Command == DDS.DEVICE_PORT_E)
                            {
                                ushort dataValue = (ushort)(inputReportBuffer[DDS.DATA_0] + ((inputReportBuffer[DDS.DATA_1]) << 8));
                                UpdatePortE(dataValue);
                            }
                            if (Command == DDS.DEVICE_PORT_F)
                            {
                                ushort dataValue = (ushort)(inputReportBuffer[DDS.DATA_0] + ((inputReportBuffer[DDS.DATA_1]) << 8));
                                UpdatePortF(dataValue);
                            }
                            if (Command == DDS.DEVICE_PORT_G)
                            {
                                ushort dataValue = (ushort)(inputReportBuffer[DDS.DATA_0] + ((inputReportBuffer[DDS.DATA_1]) << 8));
                                UpdatePortG(dataValue);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                string Message = "Exception: " + e.Message;
                string Caption = "Unexpected Exception";

                Dispatcher.Invoke(new Action(() => MessageBox.Show(Message, Caption, MessageBoxButton.OK)));
            }
        }

        // Get the Response from Async Read
        private void ReadIOReport()
        {

            bool success = false;

            while (true)
            {
                if ((USBResponsesExpected > 0) && (iHHS_IO_Handle != null) && (!iHHS_IO_Handle.IsInvalid) && (InputReportByteLength[2] > 0))
                {
                    MainWindow.ReadInputReportDelegate del = new GenericHid.Hid.InputReportViaInterruptTransfer().Read;
                    AsyncCallback cb = new AsyncCallback(GetIOInputReportData);
                    bool deviceDetected = dataContext.myUsbDeviceDetected;
                    del.BeginInvoke(iHHS_IO_Handle,
                                    IO_readHandle, IO_writeHandle,
                                    ref deviceDetected,
                                    ref iHHSInputReport, ref success, cb, del);
                    USBResponsesExpected--;
                }

                Thread.Sleep(50);
            }
        }
#endregion
        // Write to Report
        private void WriteIOReport()
        {
            bool success = false;

            while (true)
            {
                if (WRITE_IO_REPORT)
                {
                    if ((IO_writeHandle != null) && (!IO_writeHandle.IsInvalid))
                    {
                        success = false;
                        if (OutputReportByteLength[2] > 0)
                        {
                            success = MyHid.SendOutputReportViaInterruptTransfer(IO_writeHandle, iHHSOutputReport);
                            if ((success) && ((iHHSOutputReport[DDS.HEADER] & DDS.READ_READ_FLAG) != 0))
                            {
                                USBResponsesExpected++;
                            }
                        }
                    }
                    WRITE_IO_REPORT = false;
                }
                else
                {
                    if (READ_IO_REPORT)
                    {
                        READ_IO_REPORT = false;

                        if (IO_writeHandle != null)
                        {
                            if (!IO_writeHandle.IsInvalid)
                            {
                                success = false;
                                if (OutputReportByteLength[2] > 0)
                                {
                                    RefreshReport[0] = 0x01;
                                    RefreshReport[1] = 0xA0;
                                    RefreshReport[3] = 100;
                                    RefreshReport[4] = 0;
                                    RefreshReport[5] = 0;

                                    switch (Device)
                                    {
                                        case 0:
                                        default:
                                            {
                                                RefreshReport[6] = 0x10;
                                                Device = 0x10;
                                                break;
                                            }
                                        case 0x10:
                                            {
                                                RefreshReport[6] = 0x20;
                                                Device = 0x20;
                                                break;
                                            }
                                        case 0x20:
                                            {
                                                RefreshReport[6] = 0x40;
                                                Device = 0x30;
                                                break;
                                            }
                                        case 0x30:
                                            {
                                                RefreshReport[6] = 0x80;
                                                Device = 0x00;
                                                break;
                                            }
                                    }
                                    success = MyHid.SendOutputReportViaInterruptTransfer(IO_writeHandle, RefreshReport);
                                    USBResponsesExpected++;
                                }
                            }
                        }
                    }
                    else Thread.Sleep(25);
                }
            }
        }
#region Control_Task
#if INCLUDE_ASYNC_IO_FUNCTIONS
        // Get the Response from Async Read
        private void GetControlInputReportData(IAsyncResult ar)
        {

            byte[] inputReportBuffer = null;
            bool success = false;

            try
            {

                MainWindow.ReadControlInputReportDelegate del = (MainWindow.ReadControlInputReportDelegate)ar.AsyncState;

                bool deviceDetected = dataContext.myUsbDeviceDetected;
                del.EndInvoke(ref deviceDetected, ref inputReportBuffer, ref success, ar);
                dataContext.myUsbDeviceDetected = deviceDetected;

                if (ar.IsCompleted && success == true)
                {
                    Dispatcher.Invoke(new Action(() => HandleControlMessage(inputReportBuffer)));
                }
                else
                {
                    if (iHHSControlUSBResponsesExpected > 0)
                    {
                        iHHSControlUSBResponsesExpected--;
                    }
                }
            }
            catch (Exception e)
            {
                string Message = "Exception: " + e.Message;
                string Caption = "Unexpected Exception";

                Dispatcher.Invoke(new Action(() => MessageBox.Show(Message, Caption, MessageBoxButton.OK)));
            }
        }
        // Get the Response from Async Read
        private void ReadControlReport()
        {

            bool success = false;

            while (true)
            {
                if ((iHHSControlUSBResponsesExpected > 0) && (iHHS_Control_Handle != null) && (!iHHS_Control_Handle.IsInvalid) && (InputReportByteLength[1] > 0))
                {
                    MainWindow.ReadControlInputReportDelegate del = new GenericHid.Hid.InputReportViaInterruptTransfer().Read;
                    AsyncCallback cb = new AsyncCallback(GetControlInputReportData);
                    bool deviceDetected = dataContext.myUsbDeviceDetected;
                    del.BeginInvoke(iHHS_Control_Handle,
                                        Control_readHandle, Control_writeHandle,
                                        ref deviceDetected,
                                        ref iHHSControlInputReport, ref success, cb, del);
                    iHHSControlUSBResponsesExpected--;
                }
                Thread.Sleep(50);
            }
        }
#endif
        // Write to Report
        private void WriteControlReport()
        {
            bool success = false;

            while (true)
            {
                if (WRITE_CONTROL_REPORT)
                {
                    if ((Control_writeHandle != null) && (!Control_writeHandle.IsInvalid))
                    {
                        success = false;
                        if (OutputReportByteLength[1] > 0)
                        {
                            success = MyHid.SendOutputReportViaInterruptTransfer(Control_writeHandle, iHHSControlOutputReport);
                            if (success == true)
                            {
                                iHHSControlUSBResponsesExpected++;
                            }
                        }
                    }
                    WRITE_CONTROL_REPORT = false;
                    BlockAutoStatusRequests = false;
                }
                else if (READ_CONTROL_REPORT)
                {
                    READ_CONTROL_REPORT = false;

                    if (Control_writeHandle != null)
                    {
                        if (!Control_writeHandle.IsInvalid)
                        {
                            success = true;
                        }
                    }
                }
                else Thread.Sleep(25);
            }
        }
#endregion Control_Task
    }
}
