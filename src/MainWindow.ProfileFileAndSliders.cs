/*
 * Saves and restores the whole device profile as XML and turns slider movements into device
 * register writes. Saving writes the ProfileList contract of dataContext through
 * DataContractSerializer to a UTF-8 file. Loading reads a ProfileList and copies its fields one by
 * one into the existing dataContext, then reapplies sweep mode and control visibility. The slider
 * handlers all pass through Process_SliderChange, which shares sliderDragStarted and
 * processSliderDataChanged with the drag, mouse and key handlers. It either spreads a change to
 * linked or locked channels and regenerates every register with GenerateAndSendDDSRegs, or encodes
 * one register into iHHSOutputReport through SendSliderValue and raises WRITE_IO_REPORT.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using System.Windows.Input;
using Microsoft.Win32;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.IO;
using System.Runtime.Serialization;
using DDSDeclarations;

namespace iHHSApplication
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>

    public partial class MainWindow : Window
    {
        #region File
            /// <summary>
            /// Asks for a target file and writes dataContext to it. Failures are reported through
            /// DisplayException, and only a missing file also raises a message box.
            /// </summary>
            private void SaveToFileButton_Click(object sender, RoutedEventArgs e)
            {
                // Create a File Dialog and set some options
                SaveFileDialog ProfileSaveDlg = new SaveFileDialog();
                ProfileSaveDlg.DefaultExt = ".xml"; // Default file extension
                ProfileSaveDlg.Filter = "Xml documents (.xml)|*.xml"; // Filter files by extension

                // Display the Open Dialog Box and get the Filename. Processing continues
                // only after the User clicks Save on the Dialog
                Nullable<bool> result = ProfileSaveDlg.ShowDialog();
                // ShowDialog returns false or null when the dialog is cancelled, so nothing is
                // written unless it returns exactly true.
                if (result == true)
                {
                    string Filename = ProfileSaveDlg.FileName;
                    FileStream ProfileFileStream = null;

                    // Serialize the object to an Xml String for saving to a file
                    try
                    {
                        // FileMode.Create truncates an existing file of that name, so a save
                        // always replaces the previous profile instead of appending to it.
                        ProfileFileStream = new FileStream(Filename, FileMode.Create,
                        FileAccess.ReadWrite);

                        // Create a serializer
                        DataContractSerializer serializer = new DataContractSerializer(typeof(ProfileList));

                        // The writer sits on top of the file stream and buffers the XML text it
                        // produces, encoded as UTF-8.
                        System.Xml.XmlWriter writer = XmlDictionaryWriter.CreateTextWriter(ProfileFileStream, System.Text.Encoding.UTF8);

                        // The object is written under the ProfileList data contract, so every
                        // member of that contract goes into the file, including each channel's
                        // slider values and CFR settings.
                        serializer.WriteObject(writer, dataContext);

                        // Closing the writer flushes its buffered XML into the stream, so it has
                        // to happen before the stream itself is closed.
                        writer.Close();
                        ProfileFileStream.Close();
                    }
                    catch (FileNotFoundException ex)
                    {
                        // The window's Name is passed as the source of the error. The message box
                        // repeats the failing path to the user.
                        DisplayException(Name, ex);

                        MessageBox.Show("File not found " + Filename, "File Error",
                              MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                    catch (Exception ex)
                    {
                        // Any other failure, such as denied access or a serialization error, is
                        // only passed to DisplayException, with no message box.
                        DisplayException(Name, ex);
                    }
                    finally
                    {
                        // A failed write still lets go of the file.
                        if (ProfileFileStream != null)
                        {
                            ProfileFileStream.Close();
                        }
                    }
                }
            }


        /// <summary>
        /// Asks for a profile file, deserializes it as ProfileList and applies the values to the
        /// live dataContext. Channel sweep modes and control visibility are refreshed afterwards.
        /// </summary>
        private void LoadFromFileButton_Click(object sender, RoutedEventArgs e)
        {
            // Create a File Dialog and set some options
            OpenFileDialog ProfileOpenDlg = new OpenFileDialog();
            ProfileOpenDlg.DefaultExt = ".xml"; // Default file extension
            ProfileOpenDlg.Filter = "Xml documents (.xml)|*.xml"; // Filter files by extension

            // Display the Open Dialog Box and get the Filename. Processing continues
            // only after the User clicks Open on the Dialog
            Nullable<bool> result = ProfileOpenDlg.ShowDialog();
            // Cancelling the dialog gives false or null, and the handler then does nothing.
            if (result == true)
            {
                ProfileList loadedProfile;
                string Filename = ProfileOpenDlg.FileName;
                FileStream ProfileFileStream = null;

                // When the chosen path no longer exists, the handler returns without a message and
                // dataContext stays unchanged.
                if (System.IO.File.Exists(Filename))
                {
                    // Create a serializer
                    try
                    {
                        // The file is opened read-only, so a profile can be loaded from a location
                        // the process cannot write to.
                        ProfileFileStream = new FileStream(Filename,
                            FileMode.Open, FileAccess.Read);

                        // Create a serializer
                        DataContractSerializer serializer = new DataContractSerializer(typeof(ProfileList));

                        // Create a file stream
                        System.Xml.XmlReader reader = XmlDictionaryReader.CreateTextReader(ProfileFileStream, new XmlDictionaryReaderQuotas());

                        // Passing false for verifyObjectName skips the check that the root element
                        // name matches the ProfileList contract. A malformed file throws here,
                        // before any field of dataContext has been touched.
                        loadedProfile = (ProfileList)serializer.ReadObject(reader, false);

                        // Deserialize the object from the stream for setting the data contents
                        reader.Close();
                        // The file is released before any values are applied, so a failure in the
                        // copying below does not keep it open.
                        ProfileFileStream.Close();

                        // Values are copied into the existing dataContext object instead of
                        // replacing it, so only the members listed here change and everything else
                        // keeps its current value.
                        dataContext.SynthesizerSelection = loadedProfile.SynthesizerSelection;
                        dataContext.Min_Frequency_MHz = loadedProfile.Min_Frequency_MHz;
                        dataContext.Max_Frequency_MHz = loadedProfile.Max_Frequency_MHz;

                        dataContext.FrequencyDoublerEnabled = loadedProfile.FrequencyDoublerEnabled;
                        // UpdateFrequencyDoubler runs right after the doubler flag is restored and
                        // before any frequency slider value is copied. SendSliderValue halves
                        // frequency words when this flag is set.
                        UpdateFrequencyDoubler(dataContext.FrequencyDoublerEnabled, false);
                        dataContext.LinkChannelsEnabled = loadedProfile.LinkChannelsEnabled;

                        // Only slider values are copied for the range and DAC sliders, so their
                        // existing bindings stay in place.
                        dataContext.minfrequencyslider.Val = loadedProfile.minfrequencyslider.Val;
                        // The global minimum and maximum frequencies are restored before the
                        // channel frequency sliders, whose values are set further down.
                        dataContext.maxfrequencyslider.Val = loadedProfile.maxfrequencyslider.Val;

                        // FR1 gets four members back, while FR2 below gets only its Default.
                        dataContext.FR1.Default = loadedProfile.FR1.Default;
                        dataContext.FR1.ModLevelSelection = loadedProfile.FR1.ModLevelSelection;
                        dataContext.FR1.RampSelection = loadedProfile.FR1.RampSelection;
                        dataContext.FR1.PinChannelSelection = loadedProfile.FR1.PinChannelSelection;

                        dataContext.FR2.Default = loadedProfile.FR2.Default;

                        // The four DAC wiper sliders, the MCU DAC slider and the four iHHS wiper
                        // sliders are restored through Val alone.
                        dataContext.DACWiper0slider.Val = loadedProfile.DACWiper0slider.Val;
                        dataContext.DACWiper1slider.Val = loadedProfile.DACWiper1slider.Val;
                        dataContext.DACWiper2slider.Val = loadedProfile.DACWiper2slider.Val;
                        dataContext.DACWiper3slider.Val = loadedProfile.DACWiper3slider.Val;

                        dataContext.MCUDAC0Slider.Val = loadedProfile.MCUDAC0Slider.Val;

                        dataContext.iHHSDACWiper0slider.Val = loadedProfile.iHHSDACWiper0slider.Val;
                        dataContext.iHHSDACWiper1slider.Val = loadedProfile.iHHSDACWiper1slider.Val;
                        dataContext.iHHSDACWiper2slider.Val = loadedProfile.iHHSDACWiper2slider.Val;
                        dataContext.iHHSDACWiper3slider.Val = loadedProfile.iHHSDACWiper3slider.Val;

                        // The port pin states are plain values copied member by member, one group
                        // per port.
                        dataContext.PortD_IO1 = loadedProfile.PortD_IO1;
                        dataContext.PortD_IO2 = loadedProfile.PortD_IO2;
                        dataContext.PortD_IO3 = loadedProfile.PortD_IO3;
                        dataContext.PortD_IO4 = loadedProfile.PortD_IO4;

                        dataContext.PortE_P0 = loadedProfile.PortE_P0;
                        dataContext.PortE_P1 = loadedProfile.PortE_P1;
                        dataContext.PortE_P2 = loadedProfile.PortE_P2;
                        dataContext.PortE_P3 = loadedProfile.PortE_P3;
                        dataContext.PortE_PSel = loadedProfile.PortE_PSel;
                        dataContext.Profile_Enable = loadedProfile.Profile_Enable;

                        dataContext.PortC_HRP1 = loadedProfile.PortC_HRP1;
                        dataContext.PortC_HRP2 = loadedProfile.PortC_HRP2;
                        dataContext.PortC_HRP3 = loadedProfile.PortC_HRP3;
                        dataContext.PortC_HRP4 = loadedProfile.PortC_HRP4;

                        dataContext.PortC_INT_TRI = loadedProfile.PortC_INT_TRI;

                        dataContext.PortF_G_BIAS = loadedProfile.PortF_G_BIAS;
                        dataContext.PortF_EXT_EN = loadedProfile.PortF_EXT_EN;
                        dataContext.PortF_MdMX0 = loadedProfile.PortF_MdMX0;
                        dataContext.PortF_MdMX1 = loadedProfile.PortF_MdMX1;
                        dataContext.PortF_ACR4 = loadedProfile.PortF_ACR4;
                        dataContext.PortF_ACR5 = loadedProfile.PortF_ACR5;
                        dataContext.PortF_ACR6 = loadedProfile.PortF_ACR6;
                        dataContext.PortF_ACR7 = loadedProfile.PortF_ACR7;

                        dataContext.PortG_DIO0 = loadedProfile.PortG_DIO0;
                        dataContext.PortG_DIO1 = loadedProfile.PortG_DIO1;
                        dataContext.PortG_DIO2 = loadedProfile.PortG_DIO2;
                        dataContext.PortG_DIO3 = loadedProfile.PortG_DIO3;
                        dataContext.PortG_DIO4 = loadedProfile.PortG_DIO4;
                        dataContext.PortG_DIO5 = loadedProfile.PortG_DIO5;
                        dataContext.PortG_DIO6 = loadedProfile.PortG_DIO6;
                        dataContext.PortG_DIO7 = loadedProfile.PortG_DIO7;

                        // ReferenceOutputEnabled decides in SendSliderValue whether writes for
                        // channels 1 and 2 also set the reference channel's enable bit.
                        dataContext.ReferenceOutputEnabled = loadedProfile.ReferenceOutputEnabled;


                        // Update Data Context for Channels
                        for (int i = 0; i < 4; i++)
                        {
                            // Exactly four channels are copied by index. If the file holds fewer
                            // channels, or fewer sliders than NumberOfSliders, the indexing throws
                            // and the generic catch reports it, and the values copied before that
                            // point stay applied.
                            Channel NewChannel = dataContext.Channels[i];
                            Channel OldChannel = loadedProfile.Channels[i];
                            NewChannel.channelSelected = OldChannel.channelSelected;

                            for (int ii = 0; ii < (int)Channel.SliderEnum.NumberOfSliders; ii++)
                            {
                                // Sliders are matched by position, so slider index ii in the file
                                // must be the same slider kind as index ii in the live channel.
                                NewChannel.Sliders[ii].Val = OldChannel.Sliders[ii].Val;
                            }

                            // Differential Frequency Controls
                            NewChannel.differenceChannelSelector = OldChannel.differenceChannelSelector;
                            NewChannel.differenceRangeSelector = OldChannel.differenceRangeSelector;

                            // Linear Sweep Controls
                            NewChannel.isLinearSweep = OldChannel.isLinearSweep;
                            NewChannel.isLinearSweepEnabled = OldChannel.isLinearSweepEnabled;

                            NewChannel.SweepUpSteps = OldChannel.SweepUpSteps;
                            NewChannel.SweepDownSteps = OldChannel.SweepDownSteps;

                            // AFPSelection restored here later chooses how SendSliderValue encodes
                            // the CW1 to CW15 slider values: 1 for amplitude, 2 for frequency, 3
                            // for phase.
                            NewChannel.CFRSettings.Default = OldChannel.CFRSettings.Default;
                            NewChannel.CFRSettings.AFPSelection = OldChannel.CFRSettings.AFPSelection;
                            NewChannel.CFRSettings.DacScaleSelection = OldChannel.CFRSettings.DacScaleSelection;
                            NewChannel.CFRSettings.SweepSelection = OldChannel.CFRSettings.SweepSelection;
                            NewChannel.CFRSettings.SweepType = OldChannel.CFRSettings.SweepType;

                            // Sweep mode is reapplied only after all of the channel's sweep and
                            // CFR fields are in place. It uses the channel's own ID and the
                            // restored isLinearSweep flag.
                            EnableDisableChannelSweepMode(NewChannel.ID, NewChannel.isLinearSweep);

                        }

                        // Show or Hide some Labels and Controls
                        Show_HideControlWords();

                    }
                    catch (FileNotFoundException ex)
                    {
                        // The handling matches the save handler: the error goes to
                        // DisplayException, and the missing path is also shown in a message box.
                        DisplayException(Name, ex);

                        MessageBox.Show("File not found " + Filename, "File Error",
                              MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                    catch (Exception ex)
                    {
                        // Deserialization errors and out-of-range channel or slider indexes end up
                        // here. Values already copied before the failure are not rolled back.
                        DisplayException(Name, ex);
                    }
                    finally
                    {
                        // A file that fails to load is still closed.
                        if (ProfileFileStream != null)
                        {
                            ProfileFileStream.Close();
                        }
                    }

                }
            }
        }
        #endregion //File

        #region Slider Events
            /// <summary>
            /// Encodes one slider value into the shared HID output report and mirrors it into the
            /// channel's register copy in DDSChannels. The return value is the input rounded to the
            /// precision of that slider kind.
            /// </summary>
            private double SendSliderValue(double value, Channel.SliderEnum sliderNumber, Int32 channel)
            {
                // Frequency values keep three decimals. The amplitude branch, the phase branch and
                // the CW amplitude and phase encodings drop this to two.
                Int32 round_decimals = 3;

                // With no report buffer, nothing is encoded or flagged, but the rounded value is
                // still returned so the caller can update the slider.
                if ( iHHSOutputReport != null && iHHSOutputReport.Length > 0  )
                {
                    // Generate the HID Report to send to the Device
                    iHHSOutputReport[0] = 0x01;     // Report ID to cover HID_Vendor_Request report
                    // Header layout: byte 0 is the report ID, byte 1 the request type, byte 2
                    // zero, and bytes 3 and 4 the payload length. Byte 5 is the register address
                    // and byte 6 the channel enable mask.
                    iHHSOutputReport[2] = 0;	    // u8 HID_Request.Zero0 (0x00)
                    iHHSOutputReport[1] = 0x20;	    // u8 HID_Request.Type
                    // The four payload bytes start at DDS.DATA_0 and are filled at the end of the
                    // method, after the register and channel mask are chosen.
                    Int32 dataOffset = DDS.DATA_0;

                    UInt32 data = 0;

                    // The length is little-endian, so bytes 0x04 and 0x00 give a payload of 4,
                    // which matches the four data bytes written at the end.
                    iHHSOutputReport[3] = 0x04;     // u16 HID_Request.Length
                    iHHSOutputReport[4] = 0x00;     // u16 HID_Request.Length

                    // Only the amplitude and phase branches set this flag. When it is set, the
                    // reference channel bits are left out of the channel mask for channels 1 and
                    // 2.
                    bool isPhaseOffset = false;

                    if (sliderNumber == Channel.SliderEnum.FrequencySlider)
                    {
                        // Frequency slider
                        data = (uint)(value * 8589934.592);
                        // Worked example: a value of 100 gives 858993459.2, and the cast truncates
                        // it to 858993459. With the doubler enabled, the shift halves it to
                        // 429496729.
                        if (dataContext.FrequencyDoublerEnabled)
                            data = data >> 1;

                        // The encoded word is kept in the channel's CFTW0 register copy as well as
                        // sent.
                        dataContext.DDSChannels[channel].Channel_Registers.CFTW0_Reg = data;

                        iHHSOutputReport[5] = DDS.Reg_CFTW0;     // Frequency command
                    }
                    else if (sliderNumber == Channel.SliderEnum.AmplitudeSlider)
                    {
                        // Amp slider
                        round_decimals = 2;
                        isPhaseOffset = true;
                        // Worked example: 50 gives 511.5, truncated to 511 (0x1FF), and a value of
                        // 100 gives 1023. The mask keeps only the low 10 bits.
                        data = (uint)(value * 10.23);
                        data = data & 0x3ff;

                        // Bit 12 (0x1000) is added only when the channel is not in linear sweep,
                        // so 50 becomes 0x11FF, or stays 0x1FF in sweep mode.
                        if (!dataContext.Channels[channel].isLinearSweep)
                            data = data | 0x1000;

                        dataContext.DDSChannels[channel].Channel_Registers.ACR_Reg = data;

                        iHHSOutputReport[5] = DDS.Reg_ACR;     // Amp command
                    }
                    else if (sliderNumber == Channel.SliderEnum.PhaseSlider)
                    {
                        // Phase Slider
                        round_decimals = 2;
                        isPhaseOffset = true;
                        // Worked example: 90 degrees gives 4095.75, truncated to 4095, and 360
                        // gives 16383. The mask then limits the word to 14 bits.
                        UInt16 phaseOffset = (UInt16)(value * 45.50833333333333);
                        phaseOffset &= 0x3FFF;

                        dataContext.DDSChannels[channel].Channel_Registers.CPOW0_Reg = phaseOffset;

                        data = phaseOffset;
                        iHHSOutputReport[5] = DDS.Reg_CPOW0;     // Phase command
                    }
                    else if ( (sliderNumber >= Channel.SliderEnum.CW1) &
                             (sliderNumber <= Channel.SliderEnum.CW15))
                    {
                        // The CW sliders carry no kind of their own. The channel's AFPSelection
                        // decides whether the value is encoded as a frequency, amplitude or phase
                        // word.
                        switch (dataContext.Channels[channel].CFRSettings.AFPSelection)
                        {
                            // The frequency encoding uses the same scale and doubler halving as
                            // the main frequency slider.
                            case 2:
                                // Frequency
                                data = (uint)(value * 8589934.592);
                                if (dataContext.FrequencyDoublerEnabled)
                                    data = data >> 1;
                                break;
                            // The 10-bit amplitude is moved to the top of the word. For example,
                            // 100 gives 1023, shifted left by 22 to 0xFFC00000.
                            case 1:
                                // Amplitude
                                round_decimals = 2;
                                data = (uint)(value * 10.23);  // 10 bit amplitude
                                data = data << 22;
                                break;
                            // The 14-bit phase is moved to the top of the word. For example, 360
                            // gives 16383, shifted left by 18 to 0xFFFC0000.
                            case 3:
                                // Phase offset
                                round_decimals = 2;
                                data = (uint)(value * 45.50833333333333); // 14 bit phase, 16383/360 = 45.508
                                data = data << 18;
                                break;
                            // An AFPSelection outside 1 to 3 sends a zero word to the selected CW
                            // register.
                            default:
                                data = 0;
                                break;
                        }

                        // CW1 is the starting value. The switch below replaces it with the
                        // register that matches the slider.
                        UInt32 registerAddress = DDS.Reg_CW1;

                        // Each case stores the word in the matching CWn register copy and selects
                        // the register address to send.
                        switch (sliderNumber)
                        {
                            case Channel.SliderEnum.CW1:
                                dataContext.DDSChannels[channel].Channel_Registers.CW1_Reg = data;
                                registerAddress = DDS.Reg_CW1;
                                break;
                            case Channel.SliderEnum.CW2:
                                dataContext.DDSChannels[channel].Channel_Registers.CW2_Reg = data;
                                registerAddress = DDS.Reg_CW2;
                                break;
                            case Channel.SliderEnum.CW3:
                                registerAddress = DDS.Reg_CW3;
                                dataContext.DDSChannels[channel].Channel_Registers.CW3_Reg = data;
                                break;
                            case Channel.SliderEnum.CW4:
                                dataContext.DDSChannels[channel].Channel_Registers.CW4_Reg = data;
                                registerAddress = DDS.Reg_CW4;
                                break;
                            case Channel.SliderEnum.CW5:
                                dataContext.DDSChannels[channel].Channel_Registers.CW5_Reg = data;
                                registerAddress = DDS.Reg_CW5;
                                break;
                            case Channel.SliderEnum.CW6:
                                dataContext.DDSChannels[channel].Channel_Registers.CW6_Reg = data;
                                registerAddress = DDS.Reg_CW6;
                                break;
                            case Channel.SliderEnum.CW7:
                                dataContext.DDSChannels[channel].Channel_Registers.CW7_Reg = data;
                                registerAddress = DDS.Reg_CW7;
                                break;
                            case Channel.SliderEnum.CW8:
                                dataContext.DDSChannels[channel].Channel_Registers.CW8_Reg = data;
                                registerAddress = DDS.Reg_CW8;
                                break;
                            case Channel.SliderEnum.CW9:
                                dataContext.DDSChannels[channel].Channel_Registers.CW9_Reg = data;
                                registerAddress = DDS.Reg_CW9;
                                break;
                            case Channel.SliderEnum.CW10:
                                dataContext.DDSChannels[channel].Channel_Registers.CW10_Reg = data;
                                registerAddress = DDS.Reg_CW10;
                                break;
                            case Channel.SliderEnum.CW11:
                                dataContext.DDSChannels[channel].Channel_Registers.CW11_Reg = data;
                                registerAddress = DDS.Reg_CW11;
                                break;
                            case Channel.SliderEnum.CW12:
                                dataContext.DDSChannels[channel].Channel_Registers.CW12_Reg = data;
                                registerAddress = DDS.Reg_CW12;
                                break;
                            case Channel.SliderEnum.CW13:
                                dataContext.DDSChannels[channel].Channel_Registers.CW13_Reg = data;
                                registerAddress = DDS.Reg_CW13;
                                break;
                            case Channel.SliderEnum.CW14:
                                dataContext.DDSChannels[channel].Channel_Registers.CW14_Reg = data;
                                registerAddress = DDS.Reg_CW14;
                                break;
                            case Channel.SliderEnum.CW15:
                                dataContext.DDSChannels[channel].Channel_Registers.CW15_Reg = data;
                                registerAddress = DDS.Reg_CW15;
                                break;
                        }

                        // The address is narrowed to one byte, so each CW register constant has to
                        // fit in 0 to 255.
                        iHHSOutputReport[5] = (byte)registerAddress;     // command
                    }
                    else if (sliderNumber == Channel.SliderEnum.FSRR)
                    {
                        // The ramp rate register holds two bytes: this slider's value as the high
                        // byte and slider 18's value as the low byte. For example, 10 and 5 give
                        // 0x0A05, which is 2565.
                        data = dataContext.DDSChannels[channel].Channel_Registers.LSRR_Reg = (UInt16)(((Byte)value << 8) + (Byte)dataContext.Channels[channel].Sliders[18].Val);

                        iHHSOutputReport[5] = DDS.Reg_LSRR;     // SRR command
                    }
                    else if (sliderNumber == Channel.SliderEnum.RSRR)
                    {
                        // Here the roles are swapped: slider 19 supplies the high byte and this
                        // slider the low byte. For example, 10 and 5 again give 0x0A05.
                        data = dataContext.DDSChannels[channel].Channel_Registers.LSRR_Reg = (UInt16)(((Byte)dataContext.Channels[channel].Sliders[19].Val << 8) + (Byte)value);

                        iHHSOutputReport[5] = DDS.Reg_LSRR;     // SRR command
                    }

                    // Byte 6 selects which channels the register write applies to. Channels 0 and
                    // 3 only ever select themselves, and a channel outside 0 to 3 leaves the byte
                    // unchanged.
                    switch (channel)
                    {
                        case 0:
                            iHHSOutputReport[6] = DDS.CSR_CHANNEL0_ENABLE;     // Channel 0
                            break;
                        case 1:
                            // Channel 1 also enables channel 0 only when three things hold:
                            // reference output is on, the slider is not amplitude or phase, and
                            // channel 1's reference channel is 0.
                            if (dataContext.ReferenceOutputEnabled && !isPhaseOffset && (dataContext.Channels[1].associatedReferenceChannel == 0))
                                iHHSOutputReport[6] = DDS.CSR_CHANNEL0_ENABLE | DDS.CSR_CHANNEL1_ENABLE;     // Channel 1
                            else
                                iHHSOutputReport[6] = DDS.CSR_CHANNEL1_ENABLE;     // Channel 1
                            break;
                        case 2:
                            // Channel 2 can pull in channel 1 or channel 3 as its reference. Any
                            // other associatedReferenceChannel value selects channel 2 alone.
                            if (dataContext.ReferenceOutputEnabled && !isPhaseOffset)
                            {
                                iHHSOutputReport[6] = DDS.CSR_CHANNEL2_ENABLE;     // Channel 2

                                if (dataContext.Channels[2].associatedReferenceChannel == 1)
                                    iHHSOutputReport[6] |= DDS.CSR_CHANNEL1_ENABLE;
                                else if (dataContext.Channels[2].associatedReferenceChannel == 3)
                                    iHHSOutputReport[6] |= DDS.CSR_CHANNEL3_ENABLE;
                            }
                            else
                                iHHSOutputReport[6] = DDS.CSR_CHANNEL2_ENABLE;     // Channel 2
                            break;
                        case 3:
                            iHHSOutputReport[6] = DDS.CSR_CHANNEL3_ENABLE;     // Channel 3
                            break;
                    }

                    // The 32-bit word is stored little-endian, so 0x11FF becomes the bytes FF 11
                    // 00 00.
                    iHHSOutputReport[dataOffset++] = (Byte)(data & 0xFF);
                    iHHSOutputReport[dataOffset++] = (Byte)((data >> 8) & 0xFF);
                    iHHSOutputReport[dataOffset++] = (Byte)((data >> 16) & 0xFF);
                    iHHSOutputReport[dataOffset++] = (Byte)((data >> 24) & 0xFF);

                    // The report is always built, but it is only marked for sending when a USB
                    // device has been detected.
                    if (dataContext.myUsbDeviceDetected)
                        WRITE_IO_REPORT = true;
                }

                // The caller writes this rounded value back to the slider, so the display shows
                // the precision that was encoded.
                return Math.Round(value, round_decimals);
            }

            /// <summary>
            /// While this flag is set, Process_SliderChange only snaps the slider to its step and
            /// sends nothing to the device.
            /// </summary>
            private void Slider_DragStarted(object sender, DragStartedEventArgs e)
            {
                sliderDragStarted = true;
                processSliderDataChanged = true;

                e.Handled = true;
            }

            /// <summary>
            /// Ends a drag and applies its final value as a single device update.
            /// </summary>
            private void Slider_DragCompleted(object sender, DragCompletedEventArgs e)
            {
                var senderSlider = (Slider)sender;

                processSliderDataChanged = true;
                // The drag flag has to be cleared before Process_SliderChange runs, or the final
                // value would only be snapped and never sent.
                sliderDragStarted = false;

                // Apply the final slider value now that the drag has ended
                Process_SliderChange(senderSlider.Value, senderSlider);

                e.Handled = true;
            }

            /// <summary>
            /// Passes the new value of any bound slider to the common handler, which decides
            /// whether to send it or only snap it.
            /// </summary>
            private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<Double> e)
            {
                var senderSlider = (Slider)sender;

                // Respond to slider event
                Process_SliderChange(e.NewValue, senderSlider);

                e.Handled = true;
            }


            /// <summary>
            /// Central slider logic. During a drag it only rounds the displayed value. Otherwise it
            /// either updates dependent channels and regenerates every register, or sends this one
            /// slider through SendSliderValue.
            /// </summary>
            private void Process_SliderChange(double NewValue, Slider slider)
            {
                // Sliders whose DataContext is not SliderData are ignored, since their channel and
                // slider ID are unknown.
                var dataSlider = slider.DataContext as SliderData;

                if (dataSlider != null)
                {
                    if (!sliderDragStarted)
                    {
                        if (processSliderDataChanged)
                        {
                            bool paramsUpdated = false;
                            
                
                            // In linked mode, a change on the link master channel is copied to the
                            // same slider of every enabled channel from the master's index up to
                            // channel 3. Channels below the master are not touched.
                            if (dataContext.LinkChannelsEnabled && dataSlider.Channel == dataContext.LinkMasterChannel)
                            {
                                // Link channel is enabled and the Frequency/Amplitude was changed for the master channel
                                for(int i = dataSlider.Channel; i < 4; i++)
                                {
                                    if (dataContext.Channels[i].channelEnable)
                                    {
                                        // Update all the enabled channels 
                                        dataContext.Channels[i].Sliders[dataSlider.SliderID].Val = NewValue;
                                        paramsUpdated = true;
                                    }
                                }
                            }
                            else
                            {
                                // Make sure if this the Frequency or amplitude the slider changed then the trigger freq or amp is also changed correctly

                                if (dataContext.SelectedSynthesizer == Synthesizer.Synthesizers.iSA4060_2)
                                {
                                    // On the iSA4060_2, a change to slider 0 or 3 on channel 0 or
                                    // 1 is mirrored to channel 2 or 3. For example, channel 1's
                                    // slider 0 sets channel 3's slider 0.
                                    if (dataSlider.Channel < 2)
                                    {
                                        if (dataSlider.SliderID == 0 | dataSlider.SliderID == 3 )
                                        {
                                            dataContext.Channels[dataSlider.Channel + 2].Sliders[dataSlider.SliderID].Val = NewValue;
                                            paramsUpdated = true;
                                        }
                                        
                                    }
                                }         
                        
                                // For a frequency slider, any channel locked to this channel as
                                // its frequency master has its range and value moved, so that it
                                // keeps its offset from the new master frequency.
                                if (dataSlider.SliderID == 0)
                                {
                                    // Frequency Slider
                                    if (dataContext.Channels[dataSlider.Channel].differentialFrequencyEnable)
                                    {
                                        // This is the Master slider value
                                        dataContext.Channels[dataSlider.Channel].Sliders[20].Val = Math.Round(slider.Value - slider.Minimum, 6);
                                    }
                                    
                                    // Check if the others channels may be frequency locked
                                    if (dataContext.Channels[0].differentialFrequencyEnable)
                                    {
                                        // Worked example: the master moves to 100, the offset in
                                        // slider 20 is 2.5 and its maximum is 10. The locked
                                        // channel then gets Val 102.5, Min 100 and Max 110.
                                        if (dataContext.Channels[0].masterFrequencyChannel == dataSlider.Channel)
                                        {
                                            // Comparing against the current Min skips the update
                                            // when the master has not moved, so paramsUpdated
                                            // stays false for repeated equal values.
                                            if (dataContext.Channels[0].Sliders[0].Min != slider.Value)
                                            {
                                                paramsUpdated = true;
                        
                                                // This is the Master slider was updated so update the frozen frequency value to the master
                                                dataContext.Channels[0].Sliders[0].Val = Math.Round(slider.Value + dataContext.Channels[0].Sliders[20].Val, 6);
                                                // Update the minimum and maximum
                                                dataContext.Channels[0].Sliders[0].Min = slider.Value; 
                                                dataContext.Channels[0].Sliders[0].Max = Math.Round( dataContext.Channels[0].Sliders[0].Min + dataContext.Channels[0].Sliders[20].Max, 6);
                                            }
                                        }
                                    }
                        
                                    if (dataContext.Channels[1].differentialFrequencyEnable)
                                    {
                                        if (dataContext.Channels[1].masterFrequencyChannel == dataSlider.Channel)
                                        {
                                            if (dataContext.Channels[1].Sliders[0].Min != slider.Value)
                                            {
                                                paramsUpdated = true;
                        
                                                // This is the Master slider was updated so update the frozen frequency value to the master
                                                dataContext.Channels[1].Sliders[0].Val = Math.Round(slider.Value + dataContext.Channels[1].Sliders[20].Val,6);
                                                // Update the minimum and maximum
                                                dataContext.Channels[1].Sliders[0].Min = slider.Value; 
                                                dataContext.Channels[1].Sliders[0].Max = Math.Round( dataContext.Channels[1].Sliders[0].Min + dataContext.Channels[1].Sliders[20].Max, 6);
                                            }
                                        }
                                    }
                        
                                    if (dataContext.Channels[2].differentialFrequencyEnable)
                                    {
                                        if (dataContext.Channels[2].masterFrequencyChannel == dataSlider.Channel)
                                        {
                                            if (dataContext.Channels[2].Sliders[0].Min != slider.Value)
                                            {
                                                paramsUpdated = true;
                                            
                                            
                                                // This is the Master slider was updated so update the frozen frequency value to the master
                                                dataContext.Channels[2].Sliders[0].Val = Math.Round(slider.Value + dataContext.Channels[2].Sliders[20].Val,6);
                                                // Update the minimum and maximum
                                                dataContext.Channels[2].Sliders[0].Min = slider.Value; 
                                                dataContext.Channels[2].Sliders[0].Max = Math.Round( dataContext.Channels[2].Sliders[0].Min + dataContext.Channels[2].Sliders[20].Max, 6);
                                            }
                                        }
                                    }
                        
                                    if (dataContext.Channels[3].differentialFrequencyEnable)
                                    {
                                        if (dataContext.Channels[3].masterFrequencyChannel == dataSlider.Channel)
                                        {
                                            if (dataContext.Channels[3].Sliders[0].Min != slider.Value)
                                            {
                                                paramsUpdated = true;
                                            
                                                // This is the Master slider was updated so update the frozen frequency value to the master
                                                dataContext.Channels[3].Sliders[0].Val = Math.Round(slider.Value + dataContext.Channels[3].Sliders[20].Val,6);
                                                // Update the minimum and maximum
                                                dataContext.Channels[3].Sliders[0].Min = slider.Value; 
                                                dataContext.Channels[3].Sliders[0].Max = Math.Round( dataContext.Channels[3].Sliders[0].Min + dataContext.Channels[3].Sliders[20].Max, 6);
                                            }
                                        }
                                    }
                                }
                            }
                
                            // When other channels were changed, every register is regenerated with
                            // GenerateAndSendDDSRegs and the method returns, so SendSliderValue is
                            // not called for this slider.
                            if (paramsUpdated)
                            {
                                // Update all frequency updated channels
                                GenerateAndSendDDSRegs(false);
                                return;
                            }
                            else
                            {
                                // Update the single slider only
                                double newValue = SendSliderValue(NewValue, (Channel.SliderEnum)dataSlider.SliderID, dataSlider.Channel);
                                // For a differential channel's frequency slider, the offset from
                                // the slider's minimum is stored in slider 20 instead of writing
                                // the rounded value back. For example, Value 102.5 with Minimum
                                // 100 stores 2.5.
                                if (dataContext.Channels[dataSlider.Channel].differentialFrequencyEnable && dataSlider.SliderID == 0)
                                {
                                    // This is the Master slider value
                                    dataContext.Channels[dataSlider.Channel].Sliders[20].Val = Math.Round(slider.Value - slider.Minimum, 6);
                                }
                                else
                                {
                                    // If rounding changes the value, this assignment raises
                                    // ValueChanged again, and the handler runs once more with the
                                    // rounded value.
                                    slider.Value = newValue;
                                }
                            }
                        }
                    }
                    else
                    {
                        // During a drag, the value is snapped to a step grid and nothing is sent
                        // to the device.
                        double smallStep;

                        // Clip to clock tics determined by the step
                        if ( !dataContext.Channels[dataSlider.Channel].differentialFrequencyEnable || dataSlider.SliderID != 0)
                        {
                            // Every slider except a differential channel's frequency slider snaps
                            // to 0.1 steps. For example, 12.34 becomes 123 steps, which is about
                            // 12.3.
                            smallStep = 0.1;
                        }
                        else
                        {
                            // A differential frequency slider snaps to its own SmallChange. For
                            // frequency sliders this is set to a thousandth of Max.
                            smallStep = slider.SmallChange;
                        }

                        double sliderValue = Math.Round((slider.Value / smallStep), 0) * smallStep;

                        // Only update the GUI if the state changes, do not send a command to the device at this time
                        if (sliderValue != slider.Value)
                        {
                            // Rounding changed the current value so apply the rounded value
                            slider.Value = sliderValue;
                        }
                    }
                }

            }

            /// <summary>
            /// Rounds a sweep step slider to a whole number and passes the rounded value as the new
            /// value to the common handler. For example, 7.6 is stored and processed as 8.
            /// </summary>
            private void SweepSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<Double> e)
            {
                Slider slider = e.Source as Slider;
                // Sweep sliders carry whole step counts, so the value is rounded and the common
                // handler gets the rounded value.
                slider.Value = Math.Round(slider.Value, 0);
                Slider_ValueChanged(sender, new RoutedPropertyChangedEventArgs<Double>(e.OldValue, slider.Value));
            }

            /// <summary>
            /// Arms processing, so the value change that follows a click on the track is applied.
            /// </summary>
            private void Slider_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
            {
                processSliderDataChanged = true;

            }

            /// <summary>
            /// Replaces the slider's default key steps. The plus and minus keys move by ten
            /// LargeChange steps and the Up and Down arrows by ten SmallChange steps, each clamped
            /// to the slider's range. Key up and key repeat events are also marked handled, so they
            /// do nothing.
            /// </summary>
            private void Slider_PreviewKeyEvent(object sender, System.Windows.Input.KeyEventArgs e)
            {
                Slider slider = e.Source as Slider;

                processSliderDataChanged = true;

                switch (e.Key)
                {
                    case Key.Add:
                    case Key.OemPlus:
                        if (e.IsDown)
                        {
                            // For a frequency slider, LargeChange is Max divided by 10, so one
                            // press moves by the whole Max. With Max 400 the value jumps by 400
                            // and is clamped to 400.
                            slider.Value += slider.LargeChange*10;
                            if (slider.Value > slider.Maximum) 
                                slider.Value = slider.Maximum;
                            e.Handled = true; 
                        }
                        else if (e.IsUp) 
                            e.Handled = true; 
                        else if (e.IsRepeat) 
                            e.Handled = true; 
                        break;
                    case Key.Subtract:
                    case Key.OemMinus:
                        if (e.IsDown)
                        {
                            slider.Value -= slider.LargeChange*10;
                            if (slider.Value < slider.Minimum) 
                                slider.Value = slider.Minimum;
                            e.Handled = true;
                        }
                        else if (e.IsUp) 
                            e.Handled = true; 
                        else if (e.IsRepeat) 
                            e.Handled = true; 
                        break;
                    case Key.Up:
                        if (e.IsDown)
                        {
                            // For a frequency slider with Max 400, SmallChange is 0.4, so each
                            // arrow press moves the value by 4.
                            slider.Value += slider.SmallChange*10;
                            if (slider.Value > slider.Maximum) 
                                slider.Value = slider.Maximum;
                            e.Handled = true; 
                        }
                        else if (e.IsUp) 
                            e.Handled = true; 
                        else if (e.IsRepeat) 
                            e.Handled = true; 
                        break;
                    case Key.Down:
                        if (e.IsDown)
                        {
                            slider.Value -= slider.SmallChange*10;
                            if (slider.Value < slider.Minimum) 
                                slider.Value = slider.Minimum;
                            e.Handled = true; 
                        }
                        else if (e.IsUp) 
                            e.Handled = true; 
                        else if (e.IsRepeat) 
                            e.Handled = true; 
                        break;
                }

            }



            /// <summary>
            /// Keeps the global minimum and maximum frequency sliders in order and refreshes the
            /// minimum's label. It then pushes the resulting range into every channel's frequency
            /// slider.
            /// </summary>
            private void DDSFrequencySlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<Double> e)
            {
                DependencyObject SrcObj = e.OriginalSource as DependencyObject;
                Slider slider = e.Source as Slider;

                // Climbs from the element that raised the event to a visual ancestor. The labels
                // searched below are that ancestor's direct children.
                DependencyObject SrcObjParent = VisualTreeDumper.FindClosestVisualAncestor(SrcObj);
                var parent = Utils.GetParent(SrcObjParent);
                
                if (parent != null)
                {
                    // The Grid is only used as a check. Without one under the parent, neither
                    // labels nor channel ranges are updated.
                    Grid grid = FindVisualChild<Grid>(parent);

                    if (grid != null)
                    {
                        int count = VisualTreeHelper.GetChildrenCount(parent);

                        for (int i = 0; i < count; i++)
                        {
                            DependencyObject child = VisualTreeHelper.GetChild(parent, i);

                            if (child is Label)
                            {
                                var myLabel = child as Label;
                                // When the value is unchanged at two decimals, only the minimum
                                // label is refreshed. This covers the repeat event raised after a
                                // value has been rounded.
                                if (Math.Round(e.OldValue, 2) == Math.Round(e.NewValue, 2))
                                {
                                    if (myLabel.Name == "MinDDSFrequency" && slider.Name == "MinDDSFrequencySlider")
                                    {
                                        if ( dataContext.iSA240DeviceSelected ) {
                                            myLabel.Content = e.NewValue.ToString("F2") + " MHz";
                                        }
                                        else {
                                            myLabel.Content = e.NewValue.ToString("F0") + " MHz";
                                        }
                                    }

                                }
                                else
                                {
                                    if (myLabel.Name == "MaxDDSFrequency" && slider.Name == "MaxDDSFrequencySlider")
                                    {
                                        // The maximum is kept at or above the current minimum,
                                        // then rounded to two decimals on the iSA240 and to whole
                                        // MHz otherwise.
                                        if (e.NewValue < dataContext.minfrequencyslider.Val )
                                            slider.Value = dataContext.minfrequencyslider.Val;
                                        
                                        if ( dataContext.iSA240DeviceSelected ) {
                                            slider.Value = Math.Round(slider.Value, 2);

                                        }
                                        else {
                                            slider.Value = Math.Round(slider.Value, 0);
                                        }
                                        // Break stops the label scan once the matching label has
                                        // been handled.
                                        break;
                                    }
                                    else if (myLabel.Name == "MinDDSFrequency" && slider.Name == "MinDDSFrequencySlider")
                                    {
                                        if ( dataContext.iSA240DeviceSelected ) {
                                            slider.Value = Math.Round(slider.Value, 2);
                                            myLabel.Content = slider.Value.ToString("F2") + " MHz";
                                        }
                                        else {
                                            // The minimum is clamped to the maximum only on
                                            // non-iSA240 devices. On the iSA240 it is only
                                            // rounded.
                                            if (e.NewValue > dataContext.maxfrequencyslider.Val )
                                                slider.Value = dataContext.maxfrequencyslider.Val;

                                            slider.Value = Math.Round(slider.Value, 0);
                                            myLabel.Content = slider.Value.ToString("F0") + " MHz";
                                        }
                                        break;
                                    }
                                }
                            }
                        }

                        // Non-differential channels take the global range, with their value
                        // clamped into it. Locked channels instead follow their master channel's
                        // current frequency.
                        for (int i = 0; i <= 3; i++)
                        {

                            if (!dataContext.Channels[i].differentialFrequencyEnable)
                            {

                                dataContext.Channels[i].Sliders[0].Min = dataContext.minfrequencyslider.Val;
                                dataContext.Channels[i].Sliders[0].Max = dataContext.maxfrequencyslider.Val;
                                if (dataContext.Channels[i].Sliders[0].Val < dataContext.Channels[i].Sliders[0].Min)
                                    dataContext.Channels[i].Sliders[0].Val = dataContext.Channels[i].Sliders[0].Min;
                                if (dataContext.Channels[i].Sliders[0].Val > dataContext.Channels[i].Sliders[0].Max)
                                    dataContext.Channels[i].Sliders[0].Val = dataContext.Channels[i].Sliders[0].Max;

                                // Worked example: with a global range of 10 to 400 and a value of
                                // 450, the value is clamped to 400, LargeChange becomes 40 and
                                // SmallChange 0.4.
                                dataContext.Channels[i].Sliders[0].LargeChange = (dataContext.Channels[i].Sliders[0].Max / 10.0);
                                dataContext.Channels[i].Sliders[0].SmallChange = dataContext.Channels[i].Sliders[0].LargeChange / 100.0;
                            }
                            else
                            {
                                // Differential Frequency Mode checks channel dependent parameters 
                                int masterChannel = dataContext.Channels[i].masterFrequencyChannel;

                                // Locked channels follow their master's current frequency rather
                                // than the global range, and keep their offset. This is the same
                                // rule as in Process_SliderChange.
                                if (dataContext.Channels[i].Sliders[0].Min != dataContext.Channels[masterChannel].Sliders[0].Val)
                                {
                                    // This is the Master slider was updated so update the frozen frequency value to the master
                                    dataContext.Channels[i].Sliders[0].Val = Math.Round(dataContext.Channels[masterChannel].Sliders[0].Val + dataContext.Channels[i].Sliders[20].Val,6);
                                    // Update the minimum and maximum
                                    dataContext.Channels[i].Sliders[0].Min = dataContext.Channels[masterChannel].Sliders[0].Val;
                                    dataContext.Channels[i].Sliders[0].Max = Math.Round( dataContext.Channels[i].Sliders[0].Min + dataContext.Channels[i].Sliders[20].Max,6);
                                }

                                dataContext.Channels[i].Sliders[0].LargeChange = (dataContext.Channels[i].Sliders[0].Max / 10.0);
                                dataContext.Channels[i].Sliders[0].SmallChange = dataContext.Channels[i].Sliders[0].LargeChange / 100.0;
                            }
                        }

                        // Each channel's difference range is checked only after all four channels
                        // have their new ranges.
                        for (int i = 0; i <= 3; i++)
                        {
                            CheckChannelDiffRange(i);
                        }
                    }
                }

                e.Handled = true;
            }
        #endregion   // Slider Events

        #region DataTemplate
            /// <summary>
            /// Locates the element named textBlock inside the template instance of the currently
            /// selected channel tab.
            /// </summary>
            private void DataTemplateFindElement(object sender, RoutedEventArgs e)
            {
                // This yields null when the container for the current item has not been generated,
                // and the lookup is then skipped.
                TabItem tb = (TabItem)ChannelTabControl.ItemContainerGenerator.ContainerFromItem(ChannelTabControl.Items.CurrentItem);
                if (tb != null)
                {
                    ContentPresenter cp = this.FindVisualChild<ContentPresenter>(tb);
                    if (cp != null)
                    {
                        DataTemplate dt = cp.ContentTemplate;
                        if (dt != null)
                        {
                            // FindName needs the ContentPresenter as the templated parent, because
                            // names inside a DataTemplate exist only within each applied instance.
                            // The cast throws if the element found is not a TextBlock.
                            TextBlock textBlock = (TextBlock)dt.FindName("textBlock", cp);
                        }
                    }
                }
           
                e.Handled = true;
            }
        #endregion // DataTemplate

    }
}
