using System;
using System.Linq;
using System.Windows.Threading;
using System.Windows;
using System.Windows.Controls;
using DDSDeclarations;

using System.Xml.Serialization;

using System.Windows.Media.Animation;
using System.Dynamic;

namespace iHHSApplication
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private const int FrequencySliderIndex = 0;
        private const int PowerSliderIndex = 1;
        private const int PhaseSliderIndex = 2;
        private const int DelaySliderIndex = 3;
        private const int FirstModulationSliderIndex = 4;
        /// <summary>
        /// Inclusive upper bound; sliders 4..17 are all modulation sliders.
        /// </summary>
        private const int LastModulationSliderIndex = 17;

        private void RunBank0Button_Click(object sender, RoutedEventArgs e)
        {
            if (this.dataContext.iHHSDeviceDetected)
            {
                // Set before the command is built so automatic status requests are held off while
                // it is pending.
                BlockAutoStatusRequests = true;
                // Only this bank's send and browse buttons are disabled. Both run buttons are
                // disabled.
                RunBank0Button.IsEnabled = false;
                RunBank1Button.IsEnabled = false;
                SendBank0Button.IsEnabled = false;
                BrowseBank0FileButton.IsEnabled = false;

                // Set to the bank that is not being run: bank 0 running gives 1, and bank 1
                // running gives 0.
                DownloadBankSelector = 1; //For switch statment use later..  

                iHHSControlOutputReport[0] = iHHSControlReportID;
                iHHSControlOutputReport[1] = DDS.SELECT_BANK_AND_START;
                // Byte 2 carries the bank number to start, here 0.
                iHHSControlOutputReport[2] = 0x00; //MSB High (hex)
                iHHSControlOutputReport[3] = 0x00; //LSB Low  (hex

                iHHSControlOutputReport[4] = 0x00; // Not Used
                iHHSControlOutputReport[5] = 0x00; // Not Used
                iHHSControlOutputReport[6] = 0x00; // Not Used

                // Keep this after the byte writes, since the flag marks the report as ready.
                WRITE_CONTROL_REPORT = true;

                Bank0LogTextBox.AppendText("\r\nOutputting bank " + 0);
            }
        }
        private void RunBank1Button_Click(object sender, RoutedEventArgs e)
        {
            if (this.dataContext.iHHSDeviceDetected)
            {
                BlockAutoStatusRequests = true;
                RunBank0Button.IsEnabled = false;
                RunBank1Button.IsEnabled = false;
                SendBank1Button.IsEnabled = false;
                BrowseBank1FileButton.IsEnabled = false;

                DownloadBankSelector = 0; //For switch statment use later..

                iHHSControlOutputReport[0] = iHHSControlReportID;
                iHHSControlOutputReport[1] = DDS.SELECT_BANK_AND_START;
                // Byte 2 carries the bank number to start, here 1.
                iHHSControlOutputReport[2] = 0x01; //MSB High (hex)
                iHHSControlOutputReport[3] = 0x00; //LSB Low  (hex

                iHHSControlOutputReport[4] = 0x00; // Not Used
                iHHSControlOutputReport[5] = 0x00; // Not Used
                iHHSControlOutputReport[6] = 0x00; // Not Used

                WRITE_CONTROL_REPORT = true;

                Bank1LogTextBox.AppendText("\r\nOutputting bank " + 1);
            }
        }
        private void StopOutputButton_Click(object sender, RoutedEventArgs e)
        {
            UInt16 outputControl = DDS.OP_CONTROL_STOP_IMMEDIATE;

            if (this.dataContext.iHHSDeviceDetected)
            {
                BlockAutoStatusRequests = true;

                iHHSControlOutputReport[0] = iHHSControlReportID;
                iHHSControlOutputReport[1] = DDS.SEND_OUTPUT_CONTROL;
                // Splits the 16-bit control word big-endian: high byte in 2, low byte in 3.
                iHHSControlOutputReport[2] = (byte)(outputControl >> 8); //MSB High (hex)
                iHHSControlOutputReport[3] = (byte)(outputControl);      //LSB Low  (hex

                iHHSControlOutputReport[4] = 0x00; // Not Used
                iHHSControlOutputReport[5] = 0x00; // Not Used
                iHHSControlOutputReport[6] = 0x00; // Not Used

                WRITE_CONTROL_REPORT = true;
            }
        }
        private void ReadiHHSMCUDACButton_Click(object sender, RoutedEventArgs e)
        {
            if (dataContext.iHHSDeviceDetected)
            {
                // Uses the separate IO report buffer and flag, not the control report.
                iHHSOutputReport[0] = 0x01; //Report ID
                iHHSOutputReport[1] = 0xA7;
                iHHSOutputReport[2] = (byte)MapComboBox.SelectedIndex;
                iHHSOutputReport[3] = 0x04;
                iHHSOutputReport[4] = 0x00; // Not Used
                iHHSOutputReport[5] = 0x00; // Not Used
                iHHSOutputReport[6] = 0x00; // Not Used

                WRITE_IO_REPORT = true;
            }
        }

        #region AutoRefreshTimer
        private void StartAutoRefreshTimer()
        {
            // Leaves an already running timer untouched rather than calling Start again.
            if (!refreshTimer.IsEnabled)
            {
                refreshTimer.Start();
            }
        }
        private void StopAutoRefreshTimer()
        {
            refreshTimer.Stop();
        }
        #endregion

        #region CheckBoxHandlers

        #region FrequencyDoubler
        /// <summary>
        /// Keeps each slider's Val inside [Min, Max] at every step. Doubling raises Max first, then
        /// scales Val, then raises Min. With range 1..200 and Val 150: Max 400, Val 300, Min 2.
        /// Doubling Val first would give 300 above the old Max of 200. Halving runs in reverse
        /// (lower Min, halve Val, lower Max) for the same reason. With RescaleValue false, only the
        /// ranges move.
        /// </summary>
        private void UpdateFrequencyDoubler(bool IsDoubled, bool RescaleValue)
        {
            if (IsDoubled)
            {
                dataContext.maxfrequencyslider.Max = dataContext.Max_Frequency_MHz * 2.0;
                dataContext.minfrequencyslider.Max = dataContext.Max_Frequency_MHz * 2.0;
                if (RescaleValue)
                {
                    dataContext.maxfrequencyslider.Val = dataContext.maxfrequencyslider.Val * 2.0;
                    dataContext.minfrequencyslider.Val = dataContext.minfrequencyslider.Val * 2.0;
                }

                dataContext.minfrequencyslider.Min = dataContext.Min_Frequency_MHz * 2.0;
                dataContext.maxfrequencyslider.Min = dataContext.Min_Frequency_MHz * 2.0;

            }
            else
            {
                dataContext.minfrequencyslider.Min = dataContext.Min_Frequency_MHz;
                dataContext.maxfrequencyslider.Min = dataContext.Min_Frequency_MHz;
                if (RescaleValue)
                {
                    dataContext.minfrequencyslider.Val = dataContext.minfrequencyslider.Val / 2.0;
                    dataContext.maxfrequencyslider.Val = dataContext.maxfrequencyslider.Val / 2.0;
                }
                dataContext.minfrequencyslider.Max = dataContext.Max_Frequency_MHz;
                dataContext.maxfrequencyslider.Max = dataContext.Max_Frequency_MHz;
            }
        }
        private void FrequencyDoublerCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            UpdateFrequencyDoubler(true, true);
        }
        private void FrequencyDoublerCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            UpdateFrequencyDoubler(false, true);
        }
        #endregion

        #region LinkChannels
        /// <summary>
        /// Linking enables and selects every available channel and sets all four diff-master boxes
        /// to entry 4. The first enabled channel becomes the master. If none is available, the
        /// master stays -1.
        /// </summary>
        private void UpdateLinkChannels(bool IsLinkChannelsEnabled)
        {
            if (IsLinkChannelsEnabled)
            {
                Channel0DiffMasterComboBox.SelectedIndex = 4;
                Channel1DiffMasterComboBox.SelectedIndex = 4;
                Channel2DiffMasterComboBox.SelectedIndex = 4;
                Channel3DiffMasterComboBox.SelectedIndex = 4;
                dataContext.ReferenceOutputEnabled = false;
                dataContext.LinkMasterChannel = -1;
                for (int i = 0; i <= 3; i++)
                {
                    dataContext.Channels[i].channelEnable = dataContext.Channels[i].channelAvailable;
                    dataContext.Channels[i].channelSelected = dataContext.Channels[i].channelAvailable;
                    if ((dataContext.LinkMasterChannel == -1) && (dataContext.Channels[i].channelEnable))
                        dataContext.LinkMasterChannel = i;
                    ShowChannelTab(i, dataContext.Channels[i].channelSelected);
                }
            }
            else
            {
                dataContext.LinkMasterChannel = -1;
            }
        }

        private void LinkChannelsCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            UpdateLinkChannels(true);
        }

        private void LinkChannelsCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            UpdateLinkChannels(false);
        }
        #endregion

        #endregion

        #region SynthesizerComboBox

        /// <summary>
        /// With updateAll false, only ranges, availability and reference links are recomputed, and
        /// the current slider values are kept. With updateAll true, CFR settings, frequencies,
        /// power and modulation are reset too.
        /// </summary>
        private void RefreshSynthesizerSelection(bool updateAll)
        {
            if (dataContext == null)
            {
                return;
            }
            // Also reached when the box holds more items than Synthesizers, since the item list is
            // only ever grown.
            if (SynthesizerComboBox.SelectedIndex >= dataContext.Synthesizers.Count())
            {
                //this is necessary to allow the change to iHHS synthesizers prior to refreshing synthesizer selection list
                return;
            }
            Synthesizer synthesizer = dataContext.Synthesizers.ElementAt(SynthesizerComboBox.SelectedIndex);
            if (updateAll)
            {
                // Common CFR defaults. The iSA cases below override AFPSelection afterwards.
                for (int i = 0; i <= 3; i++)
                {
                    Channel channel = dataContext.Channels[i];
                    channel.CFRSettings.AFPSelection = 0;
                    channel.CFRSettings.SweepSelection = 0;
                    channel.CFRSettings.SweepType = 1;
                    channel.isLinearSweep = false;
                    channel.CFRSettings.DacScaleSelection = 3;
                }
            }
            switch (SynthesizerComboBox.SelectedIndex)
            {
                case 0:
                default:
                    dataContext.iSA240DeviceSelected = false;
                    FrequencyDoublerCheckBox.IsEnabled = true;
                    MaxDDSFrequency.ContentStringFormat = "##0' MHz'";

                    dataContext.Min_Frequency_MHz = synthesizer.MinFrequencyMHz;
                    dataContext.Max_Frequency_MHz = synthesizer.MaxFrequencyMHz;

                    MinDDSFrequencySlider.IsEnabled = true;
                    MaxDDSFrequencySlider.IsEnabled = true;

                    // The ranges follow the doubler state at this moment. A full refresh then
                    // clears the doubler and sets both values to the synthesizer's limits.
                    UpdateFrequencyDoubler(dataContext.FrequencyDoublerEnabled, false);
                    if (updateAll)
                    {
                        dataContext.FrequencyDoublerEnabled = false;
                        dataContext.minfrequencyslider.Val = synthesizer.MinFrequencyMHz;
                        dataContext.maxfrequencyslider.Val = synthesizer.MaxFrequencyMHz;
                    }
                    dataContext.SelectedSynthesizer = Synthesizer.Synthesizers.Generic;
                    break;
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                case 16:
                case 17:

                    FrequencyDoublerCheckBox.IsEnabled = false;
                    dataContext.iSA240DeviceSelected = false;
                    dataContext.FrequencyDoublerEnabled = synthesizer.HasFrequencyDoubler;
                    MaxDDSFrequency.ContentStringFormat = "##0' MHz'";
                    dataContext.minfrequencyslider.Min = synthesizer.MinFrequencyMHz;
                    dataContext.maxfrequencyslider.Min = synthesizer.MinFrequencyMHz;
                    if (updateAll)
                    {
                        dataContext.minfrequencyslider.Val = synthesizer.MinFrequencyMHz;
                    }
                    dataContext.minfrequencyslider.Max = synthesizer.MaxFrequencyMHz;
                    dataContext.maxfrequencyslider.Max = synthesizer.MaxFrequencyMHz;
                    if (updateAll)
                    {
                        dataContext.maxfrequencyslider.Val = synthesizer.MaxFrequencyMHz;
                    }
                    MinDDSFrequencySlider.IsEnabled = true;
                    MaxDDSFrequencySlider.IsEnabled = true;
                    break;
                case 18:
                case 19:
                case 20:
                case 21:
                    FrequencyDoublerCheckBox.IsEnabled = false;
                    dataContext.iSA240DeviceSelected = true;
                    dataContext.FrequencyDoublerEnabled = synthesizer.HasFrequencyDoubler;
                    MaxDDSFrequency.ContentStringFormat = "##0.00' MHz'";
                    MinDDSFrequencySlider.IsEnabled = false;
                    MaxDDSFrequencySlider.IsEnabled = false;
                    // Ceiling and Floor make the whole-number slider bounds enclose fractional
                    // limits. For limits 39.5 and 60.25 the range is 39..61, while Val below takes
                    // the exact limits. The sliders are disabled, so the user cannot move off
                    // them.
                    dataContext.minfrequencyslider.Max = dataContext.maxfrequencyslider.Max = Math.Ceiling(synthesizer.MaxFrequencyMHz);
                    dataContext.minfrequencyslider.Min = dataContext.maxfrequencyslider.Min = Math.Floor(synthesizer.MinFrequencyMHz);
                    if (updateAll)
                    {
                        dataContext.minfrequencyslider.Val = synthesizer.MinFrequencyMHz;
                        dataContext.maxfrequencyslider.Val = synthesizer.MaxFrequencyMHz;
                    }
                    for (int i = 0; i <= 3; i++)
                    {
                        Channel channel = dataContext.Channels[i];
                        channel.CFRSettings.AFPSelection = 3;
                        channel.CFRSettings.SweepSelection = 0;
                        channel.CFRSettings.SweepType = 1;
                        channel.isLinearSweep = false;
                        channel.CFRSettings.DacScaleSelection = 3;
                    }
                    Show_HideControlWords();
                    dataContext.Channels[0].Sliders[PhaseSliderIndex].Val = 0.0;
                    // Phase steps by 90 per channel (0, 90, 180, 270). Delay below runs the
                    // opposite way, so each channel's phase plus delay is 270.
                    dataContext.Channels[1].Sliders[PhaseSliderIndex].Val = 90.0;
                    dataContext.Channels[2].Sliders[PhaseSliderIndex].Val = 180.0;
                    dataContext.Channels[3].Sliders[PhaseSliderIndex].Val = 270.0;

                    dataContext.Channels[0].Sliders[DelaySliderIndex].Val = 270.0;
                    dataContext.Channels[1].Sliders[DelaySliderIndex].Val = 180.0;
                    dataContext.Channels[2].Sliders[DelaySliderIndex].Val = 90.0;
                    dataContext.Channels[3].Sliders[DelaySliderIndex].Val = 0.0;
                    break;
                case 22:
                    FrequencyDoublerCheckBox.IsEnabled = false;
                    dataContext.iSA240DeviceSelected = true;
                    dataContext.FrequencyDoublerEnabled = synthesizer.HasFrequencyDoubler;
                    MaxDDSFrequency.ContentStringFormat = "##0.00' MHz'";
                    MinDDSFrequencySlider.IsEnabled = false;
                    MaxDDSFrequencySlider.IsEnabled = false;
                    dataContext.minfrequencyslider.Max = dataContext.maxfrequencyslider.Max = Math.Ceiling(synthesizer.MaxFrequencyMHz);
                    dataContext.minfrequencyslider.Min = dataContext.maxfrequencyslider.Min = Math.Floor(synthesizer.MinFrequencyMHz);
                    if (updateAll)
                    {
                        dataContext.minfrequencyslider.Val = synthesizer.MinFrequencyMHz;
                        dataContext.maxfrequencyslider.Val = synthesizer.MaxFrequencyMHz;
                    }
                    for (int i = 0; i <= 3; i++)
                    {
                        Channel channel = dataContext.Channels[i];
                        channel.CFRSettings.AFPSelection = 2;
                        channel.CFRSettings.SweepSelection = 0;
                        channel.CFRSettings.SweepType = 1;
                        channel.isLinearSweep = false;
                        channel.CFRSettings.DacScaleSelection = 3;
                    }
                    Show_HideControlWords();
                    // SelectedSynthesizer still holds the previous selection here, because it is
                    // set from the index only after the switch. Coming from another synthesizer
                    // loads the fixed preset. Reselecting this one copies channels 0 and 1 onto 2
                    // and 3 instead.
                    if (dataContext.SelectedSynthesizer != Synthesizer.Synthesizers.iSA4060_2)
                    {
                        dataContext.Channels[0].Sliders[PhaseSliderIndex].Val = 0.0;
                        dataContext.Channels[1].Sliders[PhaseSliderIndex].Val = 83.0;
                        dataContext.Channels[2].Sliders[PhaseSliderIndex].Val = 55.0;
                        dataContext.Channels[3].Sliders[PhaseSliderIndex].Val = 0;
                        dataContext.Channels[0].Sliders[FrequencySliderIndex].Val = dataContext.Channels[2].Sliders[FrequencySliderIndex].Val = 0.0;
                        dataContext.Channels[1].Sliders[FrequencySliderIndex].Val = dataContext.Channels[3].Sliders[FrequencySliderIndex].Val = 60.0;
                        dataContext.Channels[0].Sliders[DelaySliderIndex].Val = dataContext.Channels[2].Sliders[DelaySliderIndex].Val = 40.0;
                        dataContext.Channels[1].Sliders[DelaySliderIndex].Val = dataContext.Channels[3].Sliders[DelaySliderIndex].Val = 0.0;
                    }
                    else
                    {
                        dataContext.Channels[0].Sliders[PowerSliderIndex].Val = 100.0;
                        dataContext.Channels[1].Sliders[PowerSliderIndex].Val = 100.0;
                        dataContext.Channels[2].Sliders[PowerSliderIndex].Val = 100.0;
                        dataContext.Channels[3].Sliders[PowerSliderIndex].Val = 100.0;
                        dataContext.Channels[2].Sliders[FrequencySliderIndex].Val = dataContext.Channels[0].Sliders[FrequencySliderIndex].Val;
                        dataContext.Channels[3].Sliders[FrequencySliderIndex].Val = dataContext.Channels[1].Sliders[FrequencySliderIndex].Val;
                        dataContext.Channels[2].Sliders[DelaySliderIndex].Val = dataContext.Channels[0].Sliders[DelaySliderIndex].Val;
                        dataContext.Channels[3].Sliders[DelaySliderIndex].Val = dataContext.Channels[1].Sliders[DelaySliderIndex].Val;
                    }
                    dataContext.SelectedSynthesizer = Synthesizer.Synthesizers.iSA4060_2;
                    break;
            }
            // The combo index is cast straight to the enum. Entry order in Synthesizers must
            // therefore match the Synthesizers enum values, and hidden entries must keep their
            // slots.
            dataContext.SelectedSynthesizer = (Synthesizer.Synthesizers)SynthesizerComboBox.SelectedIndex;
            if (updateAll)
            {
                //Reset channel frequency and power values
                for (int i = 0; i <= 3; i++)
                {
                    Channel channel = dataContext.Channels[i];

                    // Index 22 keeps the per-channel frequencies its case just set, instead of
                    // flattening them to the range minimum.
                    if (SynthesizerComboBox.SelectedIndex != 22)
                    {
                        channel.Sliders[FrequencySliderIndex].Val = dataContext.minfrequencyslider.Min;
                    }
                    // Indexes 18 to 22 keep the phase and delay presets set above and only force
                    // full power. Every other synthesizer zeroes power, phase and delay.
                    switch (SynthesizerComboBox.SelectedIndex)
                    {

                        case 18:
                        case 19:
                        case 20:
                        case 21:
                        case 22:
                            channel.Sliders[PowerSliderIndex].Val = 100.0;
                            break;

                        default:
                            channel.Sliders[PowerSliderIndex].Val = 0.0;
                            channel.Sliders[PhaseSliderIndex].Val = 0.0;
                            channel.Sliders[DelaySliderIndex].Val = 0.0;
                            break;


                    }
                    // Clears all 14 modulation sliders, indexes 4 through 17 inclusive.
                    for (int b = FirstModulationSliderIndex; b <= LastModulationSliderIndex; b++)
                    {
                        channel.Sliders[b].Val = 0.0;
                    }
                }
            }

            dataContext.Channels[0].channelAvailable = synthesizer.Channel0Function == Synthesizer.ChannelFunctions.MainOutput;
            dataContext.Channels[1].channelAvailable = synthesizer.Channel1Function == Synthesizer.ChannelFunctions.MainOutput;
            dataContext.Channels[2].channelAvailable = synthesizer.Channel2Function == Synthesizer.ChannelFunctions.MainOutput;
            dataContext.Channels[3].channelAvailable = synthesizer.Channel3Function == Synthesizer.ChannelFunctions.MainOutput;
            // Any reference output on the synthesizer shows the checkbox. When several exist, the
            // last one found is kept, though only the sign matters here.
            int refChan = -1;
            if (synthesizer.Channel0Function == Synthesizer.ChannelFunctions.ReferenceOutput)
            {
                refChan = 0;
            }
            if (synthesizer.Channel1Function == Synthesizer.ChannelFunctions.ReferenceOutput)
            {
                refChan = 1;
            }
            if (synthesizer.Channel2Function == Synthesizer.ChannelFunctions.ReferenceOutput)
            {
                refChan = 2;
            }
            if (synthesizer.Channel3Function == Synthesizer.ChannelFunctions.ReferenceOutput)
            {
                refChan = 3;
            }
            if (refChan < 0)
            {
                RefOutputcheckBox.Visibility = Visibility.Collapsed;
            }
            else
            {
                RefOutputcheckBox.Visibility = Visibility.Visible;
            }

            for (int i = 0; i <= 3; i++)
            {
                Channel channel = dataContext.Channels[i];
                // A channel stays selected only if it is still a main output on the new
                // synthesizer.
                channel.channelSelected &= channel.channelAvailable;
                int thisChanMain = -1;
                refChan = -1;
                // Pairs a main output with a reference output. Channel 1 pairs only with a
                // reference on 0. Channel 2 takes 0, 1 or 3, with the later check winning.
                // Channels 0 and 3 never get a partner. A channel that is itself the reference
                // ends with refChan equal to its own index.
                switch (i)
                {
                    case 0:
                        if (synthesizer.Channel0Function == Synthesizer.ChannelFunctions.MainOutput)
                        {
                            thisChanMain = 0;
                        }
                        if (synthesizer.Channel0Function == Synthesizer.ChannelFunctions.ReferenceOutput)
                        {
                            refChan = 0;
                        }
                        break;
                    case 1:
                        if (synthesizer.Channel1Function == Synthesizer.ChannelFunctions.MainOutput)
                        {
                            thisChanMain = 1;
                            if (synthesizer.Channel0Function == Synthesizer.ChannelFunctions.ReferenceOutput)
                            {
                                refChan = 0;
                            }
                        }
                        if (synthesizer.Channel1Function == Synthesizer.ChannelFunctions.ReferenceOutput)
                        {
                            refChan = 1;
                        }
                        break;
                    case 2:
                        if (synthesizer.Channel2Function == Synthesizer.ChannelFunctions.MainOutput)
                        {
                            thisChanMain = 2;
                            if (synthesizer.Channel0Function == Synthesizer.ChannelFunctions.ReferenceOutput)
                            {
                                refChan = 0;
                            }
                            if (synthesizer.Channel1Function == Synthesizer.ChannelFunctions.ReferenceOutput)
                            {
                                refChan = 1;
                            }
                            if (synthesizer.Channel3Function == Synthesizer.ChannelFunctions.ReferenceOutput)
                            {
                                refChan = 3;
                            }
                        }
                        break;
                    case 3:
                        if (synthesizer.Channel3Function == Synthesizer.ChannelFunctions.MainOutput)
                        {
                            thisChanMain = 3;
                        }
                        if (synthesizer.Channel3Function == Synthesizer.ChannelFunctions.ReferenceOutput)
                        {
                            refChan = 3;
                        }
                        break;
                }
                // Only main outputs keep a reference link. Reference and unused channels are set
                // to -1.
                if (thisChanMain == i)
                {
                    channel.associatedReferenceChannel = refChan;
                }
                else
                {
                    channel.associatedReferenceChannel = -1;
                }

                // A reference channel is reset to full power and zero phase, but only on a full
                // refresh.
                if (i == refChan)
                {
                    if (updateAll)
                    {
                        channel.Sliders[PowerSliderIndex].Val = 100;
                        channel.Sliders[PhaseSliderIndex].Val = 0;
                    }
                }
            }
            // Reapplied because availability just changed, and linking enables exactly the
            // available channels.
            UpdateLinkChannels(dataContext.LinkChannelsEnabled);
        }

        private void SynthesizerComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Refreshes the synthesizer first so the FR1 boxes are updated against the new channel
            // settings.
            RefreshSynthesizerSelection(true);
            UpdateFR1ComboBoxes(true);
        }

        private void PopulateSynthesizerComboBox()
        {
            if (SynthesizerComboBox == null)
            {
                return;
            }
            if (dataContext == null)
            {
                return;
            }
            // Only grows the list. New items start collapsed and get their real visibility in the
            // loop below. Item i always corresponds to Synthesizers element i.
            while (SynthesizerComboBox.Items.Count < dataContext.Synthesizers.Count())
            {
                ComboBoxItem tempItem = new ComboBoxItem();
                tempItem.IsEnabled = true;
                tempItem.Visibility = Visibility.Collapsed;
                SynthesizerComboBox.Items.Add(tempItem);
            }

            for (int i = 0; i < dataContext.Synthesizers.Count(); i++)
            {
                Synthesizer itemData = dataContext.Synthesizers.ElementAt(i);
                ComboBoxItem thisItem = SynthesizerComboBox.Items.GetItemAt(i) as ComboBoxItem;
                thisItem.Content = itemData.Name;

                // An iSA device takes priority and hides iHHS entries. An iHHS device hides iSA
                // entries. With no device detected, every entry is shown. Hidden entries keep
                // their positions so indexes stay aligned.
                if (dataContext.iSADeviceDetected)
                {
                    if (itemData.IsIHHS)
                    {
                        thisItem.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        thisItem.Visibility = Visibility.Visible;
                    }
                }
                else if (dataContext.iHHSDeviceDetected)
                {
                    if (itemData.IsISA)
                    {
                        thisItem.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        thisItem.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    thisItem.Visibility = Visibility.Visible;
                }

            }
        }

        private void SynthesizerComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            PopulateSynthesizerComboBox();
        }
        #endregion
    }
}
