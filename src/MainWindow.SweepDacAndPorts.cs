/*
 * Event handlers of the main window that turn control-panel changes into slider layouts and device
 * reports. Profiled-parameter and sweep selections reshape each channel's sliders. The DAC wiper,
 * MCU DAC and port C, D and E controls fill the shared byte buffer iHHSOutputReport and then raise
 * WRITE_IO_REPORT, while profile pin changes on an iHHS device use iHHSControlOutputReport and
 * WRITE_CONTROL_REPORT instead. Each handler writes only the bytes it needs, so untouched bytes
 * keep whatever the previous report left there, and it raises its flag only after filling the
 * buffer. Slider-driven writes are debounced: each ValueChanged restarts a timer, and its tick
 * stops that timer and sends one report built from the slider's current value.
 */
using System;
using System.Windows;
using System.Runtime.CompilerServices;
using Microsoft.Win32;
using System.Xml.Serialization;
using System.Windows.Controls;
using System.Xml.Schema;
using DDSDeclarations;


namespace iHHSApplication
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml.
    /// </summary>
    public partial class MainWindow : Window
    {

        /// <summary>
        /// Handles a change of a profile pin channel assignment by refreshing the FR1 settings.
        /// </summary>
        /// <param name="sender">Object associated with the sender of the event</param>
        /// <param name="e">Event that has occurred</param>
        private void ProfilePinChannelAssignmentsComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateFR1ComboBoxes(true);
        }

        /// <summary>
        /// Gives control-word sliders 3 to 17 of the channel the range, steps, ticks, format and
        /// units of the profiled slider, or disables them all when AFPselection is 0. AFPselection
        /// 1 maps to slider 1 and 3 to slider 2; any other value, including 2, maps to slider 0.
        /// For example, AFPselection 3 with slider 2 at Min 0 and Max 100 gives every CW slider
        /// that range. Nothing happens when dataContext is null.
        /// </summary>
        private void ChangeSliderRange(int channel, int AFPselection, bool updateUSB)
        {

            int AFPSliderIndex;
            switch (AFPselection) //Which parameter is profiled
            {
                //None. AFP Selection index is 0, slider is 2
                case 1: //A
                    AFPSliderIndex = 1;
                    break;
                //case 2:   //f
                default:
                    // The default case also catches 0 (nothing profiled). Slider 0 is then fetched
                    // but never copied, because the loop only disables the sliders.
                    AFPSliderIndex = 0;
                    break;
                case 3:  //P
                    AFPSliderIndex = 2;
                    break;
            }

            if (dataContext != null)
            {
                SliderData AFPSlider = dataContext.Channels[channel].Sliders[AFPSliderIndex];
                // Sliders 3 through 17 are the fifteen control-word sliders, so the channel must
                // hold at least 18 sliders.
                for (int i = 3; i <= 17; i++)
                {
                    SliderData CW = dataContext.Channels[channel].Sliders[i];
                    if (AFPselection == 0)       //Disable both sliders
                    {
                        CW.Enabled = false;
                    }
                    else                        //Enable the slider and copy the profiled parameter's range
                    {
                        CW.Enabled = true;
                        CW.Max = AFPSlider.Max;
                        CW.Min = AFPSlider.Min;

                        // Clamps the current value into the new range before any nudge; for
                        // example, Val 150 with Min 0 and Max 100 becomes 100.
                        if (CW.Val < CW.Min)
                            CW.Val = CW.Min;
                        if (CW.Val > CW.Max)
                            CW.Val = CW.Max;
                        // oldVal keeps the clamped value so it can be put back after the display
                        // properties are copied.
                        double oldVal = CW.Val;
                        if (updateUSB)
                        {
                            // With updateUSB, Val moves 0.0001 toward the inside of the range: up
                            // when below Max, down when at Max. For example, Val 100 with Max 100
                            // becomes 99.9999 and is set back to 100 at the end.
                            if (CW.Val < CW.Max)
                                CW.Val += 0.0001;
                            else
                                CW.Val -= 0.0001;
                        }
                        // The stepping and display settings are copied while Val is still nudged;
                        // only afterwards is the old value restored.
                        CW.SmallChange = AFPSlider.SmallChange;
                        CW.LargeChange = AFPSlider.LargeChange;
                        CW.TickFrequency = AFPSlider.TickFrequency;
                        CW.FormatString = AFPSlider.FormatString;
                        CW.Units = AFPSlider.Units;
                        if (updateUSB)
                            CW.Val = oldVal;
                    }
                }
                // Only slider 3 has its visibility tied to its enabled state here; this loop does
                // not change the visibility of sliders 4 to 17.
                dataContext.Channels[channel].Sliders[3].IsVisible = dataContext.Channels[channel].Sliders[3].Enabled;

                Show_HideControlWords();
            }
        }

        /// <summary>
        /// Re-enables slider 1 (named AMPL in EnableDisableChannelSweepMode) on channels 0 to 3
        /// whenever dataContext exists, without consulting any selection. It needs at least four
        /// channels.
        /// </summary>
        private void CheckSetACRSliderEnable()
        {
            if (dataContext != null)
                dataContext.Channels[0].Sliders[1].Enabled = dataContext.Channels[1].Sliders[1].Enabled =
               dataContext.Channels[2].Sliders[1].Enabled = dataContext.Channels[3].Sliders[1].Enabled = true;
        }

        /// <summary>
        /// Sets the channel's sweep flag and relabels its sliders. Names are first reset to AMPL,
        /// FREQ, PHASE and CW1, so an S0 label left by an earlier selection is cleared before the
        /// new one is applied.
        /// </summary>
        private void EnableDisableChannelSweepMode(int channel, bool EnableSweepMode)
        {
            if (dataContext != null)
            {
                dataContext.Channels[channel].isLinearSweep = EnableSweepMode;
                // Slider 3 visibility follows its Enabled state, which ChangeSliderRange sets from
                // the profiled parameter.
                dataContext.Channels[channel].Sliders[3].IsVisible = dataContext.Channels[channel].Sliders[3].Enabled;
                
                dataContext.Channels[channel].Sliders[1].Name = "AMPL";
                dataContext.Channels[channel].Sliders[0].Name = "FREQ";
                dataContext.Channels[channel].Sliders[2].Name = "PHASE";
                dataContext.Channels[channel].Sliders[3].Name = "CW1";
                // In sweep mode slider 3 becomes E0 and the profiled slider becomes S0.
                // AFPSelection 1 renames slider 1, 2 renames slider 0, 3 renames slider 2, and any
                // other value renames none.
                if (EnableSweepMode)
                {
                    dataContext.Channels[channel].Sliders[3].Name = "E0";
                    switch (dataContext.Channels[channel].CFRSettings.AFPSelection)
                    {
                        case 1:
                            dataContext.Channels[channel].Sliders[1].Name = "S0";
                            break;
                        case 2:
                            dataContext.Channels[channel].Sliders[0].Name = "S0";
                            break;
                        case 3:
                            dataContext.Channels[channel].Sliders[2].Name = "S0";
                            break;
                    }
                    // Sweep mode hides sliders 4 to 17; turning sweep mode off does not show them
                    // again in this method.
                    for (int i = 4; i <= 17; i++)
                    {
                        dataContext.Channels[channel].Sliders[i].IsVisible = false;
                    } 
                }
            }
        }


       
        /// <summary>
        /// Changes slider range to match the profiled parameter (frequency, amplitude or phase);
        /// Also updates the sweep settings, as necessary
        /// </summary>
        /// <param name="sender">Object associated with the sender of the event</param>
        /// <param name="e">Event that has occurred</param>
        private void CFRAFPSelectComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //sender is the CFRAFPSelect ComboBox. Source is the object whose property is changing and FrameworkElement.DataContext is the common source of the binding objects for this ComboBox and all the other ones
            Channel channelOfComboBox = (sender as ComboBox).DataContext as Channel;
          
            // When the sender's DataContext is not a Channel, all channel updates are skipped, but
            // the ACR slider check at the end still runs.
            if (channelOfComboBox != null)
            {
                ComboBox comboBox = e.Source as ComboBox;
                // Slider ranges are updated first, with updateUSB true, so the control-word
                // sliders already match the new profiled parameter before the sweep state is
                // decided.
                ChangeSliderRange(channelOfComboBox.ID, comboBox.SelectedIndex, true);
                
                // Linear sweep is allowed only when FR1.ModLevelSelection is 0, a parameter is
                // profiled (index above 0) and differential frequency is off on this channel. For
                // example, ModLevelSelection 0, index 3 and differential off give true, while
                // index 0 or ModLevelSelection 1 give false.
                bool LinearSweepEnable = dataContext.FR1.ModLevelSelection == 0 && (comboBox.SelectedIndex > 0) 
                    && !dataContext.Channels[channelOfComboBox.ID].differentialFrequencyEnable;

                // When sweep is not allowed, SweepSelection is forced to 0 and SweepType to 1.
                if (LinearSweepEnable == false)
                {
                    channelOfComboBox.CFRSettings.SweepSelection = 0;
                    channelOfComboBox.CFRSettings.SweepType = 1;
                }
                else
                {
                    // Sweep is switched on only on the change from not allowed to allowed, so a
                    // SweepSelection the user chose is kept when sweep was already allowed. This
                    // test must read isLinearSweepEnabled before it is overwritten below.
                    if (channelOfComboBox.isLinearSweepEnabled == false) 
                    {
                        channelOfComboBox.CFRSettings.SweepSelection = 1;
                    }
                }
                
                channelOfComboBox.isLinearSweepEnabled = LinearSweepEnable;
                // isLinearSweep comes from SweepSelection rather than LinearSweepEnable, so an
                // allowed sweep that was left off stays off.
                channelOfComboBox.isLinearSweep = channelOfComboBox.CFRSettings.SweepSelection == 1;
                EnableDisableChannelSweepMode(channelOfComboBox.ID, channelOfComboBox.isLinearSweep);
            }
            // Runs for every selection change, including ones whose sender has no Channel.
            CheckSetACRSliderEnable();
        }

        /// <summary>
        /// Enables the sweep options combo box only when linear sweep is allowed; a null combo box
        /// is ignored.
        /// </summary>
        private void EnableSweepOptionsComboBox(ComboBox SweepOptionsComboBox, bool LinearSweepEnable)
        {
            if (SweepOptionsComboBox != null)
            {
                SweepOptionsComboBox.IsEnabled = LinearSweepEnable;
                // Disabling the combo box also forces index 0.
                // CFRSweepOptionsComboBox_SelectionChanged treats index 0 as sweep mode off.
                if (!LinearSweepEnable)
                    SweepOptionsComboBox.SelectedIndex = 0;
            }
        }
        /// <summary>
        /// Updates chirp type the end user selected
        /// </summary>
        /// <param name="sender">Object associated with the sender of the event</param>
        /// <param name="e">Event that has occurred</param>
        private void CFRSweepOptionsComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 1 turns the channel's sweep mode on; every other index turns it off through
            // EnableDisableChannelSweepMode.
            Channel channelOfComboBox = (sender as ComboBox).DataContext as Channel;
            if (channelOfComboBox != null)
            {
                ComboBox comboBox = e.Source as ComboBox;
                EnableDisableChannelSweepMode(channelOfComboBox.ID, comboBox.SelectedIndex == 1); 
            }
        }

        private void CFRSweepTypeComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Channel channelOfComboBox = (sender as ComboBox).DataContext as Channel;
            if (channelOfComboBox != null)
            {
                ComboBox comboBox = e.Source as ComboBox;
             }
        }

        /// <summary>
        /// Builds a read request and raises WRITE_IO_REPORT; byte 2 is not written here.
        /// </summary>
        private void ReadDACButton_Click(object sender, RoutedEventArgs e)
        {
            iHHSOutputReport[0] = 0x01;      //FWRev report ID
            iHHSOutputReport[1] = 0xa1;      //get wiper 
            iHHSOutputReport[3] = 0x04;      //request length in 32 bits
            iHHSOutputReport[4] = 0x00;
            iHHSOutputReport[5] = 0x00;
            iHHSOutputReport[6] = 0x00;
            WRITE_IO_REPORT = true;
        }

        /// <summary>
        /// Byte 2 carries the map selected in MapComboBox. Each wiper byte takes its slider value
        /// cast to byte, which drops the fraction, so 127.8 becomes 127.
        /// </summary>
        private void StoreDACButton_Click(object sender, RoutedEventArgs e)
        {
            //0x01: USB report data : 
            //0x01: store to eeprom, MapID : Desired Map behavior to affect. Length=0x04,
            // MSB = 0x00, LSB = 0x00, 
            //DACWiper0, DACWiper1, DACWiper2, DACWiper3

            iHHSOutputReport[0] = 0x01;
            iHHSOutputReport[1] = 0x01;
            iHHSOutputReport[2] = (byte)MapComboBox.SelectedIndex;      //map
            iHHSOutputReport[3] = 0x04;
            iHHSOutputReport[4] = 0x00;
            iHHSOutputReport[5] = 0x00;
            iHHSOutputReport[6] = 0x00;
            iHHSOutputReport[7] = (byte)(DACWiper0Slider.Value);
            iHHSOutputReport[8] = (byte)(DACWiper1Slider.Value);
            iHHSOutputReport[9] =(byte) (DACWiper2Slider.Value);
            iHHSOutputReport[10] = (byte)(DACWiper3Slider.Value);

            WRITE_IO_REPORT = true;
        }

        /// <summary>
        /// Stops its own timer, so it fires once per burst of slider changes. Only for an iSA
        /// device, it writes wiper 0 with command 0x21: one data byte (byte 3), wiper index 0 in
        /// byte 5, and the truncated raw slider value in byte 7.
        /// </summary>
        private void Wiper0Timer_Tick(object sender, EventArgs e)
        {
            Wiper0Timer.Stop();
            if (dataContext.iSADeviceDetected)
                {
                iHHSOutputReport[0] = 0x01;
                iHHSOutputReport[1] = 0x21;
                iHHSOutputReport[3] = 0x01;
                iHHSOutputReport[4] = 0x00;
                iHHSOutputReport[5] = 0x00;
                iHHSOutputReport[6] = 0x00;
                
                iHHSOutputReport[7] = (byte)(DACWiper0Slider.Value);
                WRITE_IO_REPORT = true;
            }
        }

        /// <summary>
        /// Restarting the timer on every value change postpones the tick, so a drag produces one
        /// report after the slider settles instead of one per step.
        /// </summary>
        private void DACWiper0Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Wiper0Timer.Stop();
            Wiper0Timer.Start();
        }

        /// <summary>
        /// Same write as wiper 0, but byte 5 selects wiper 1.
        /// </summary>
        private void Wiper1Timer_Tick(object sender, EventArgs e)
        {
            Wiper1Timer.Stop();
            if (dataContext.iSADeviceDetected)
            {
                iHHSOutputReport[0] = 0x01;
                iHHSOutputReport[1] = 0x21;
                iHHSOutputReport[3] = 0x01;
                iHHSOutputReport[4] = 0x00;
                iHHSOutputReport[5] = 0x01;
                iHHSOutputReport[6] = 0x00;
                iHHSOutputReport[7] = (byte)DACWiper1Slider.Value;
                WRITE_IO_REPORT = true;
            }
        }

        private void DACWiper1Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Wiper1Timer.Stop();
            Wiper1Timer.Start();
        }

        /// <summary>
        /// Same write with wiper index 2 in byte 5.
        /// </summary>
        private void Wiper2Timer_Tick(object sender, EventArgs e)
        {
            Wiper2Timer.Stop();
            if (dataContext.iSADeviceDetected)
            {
                iHHSOutputReport[0] = 0x01;
                iHHSOutputReport[1] = 0x21;
                iHHSOutputReport[3] = 0x01;
                iHHSOutputReport[4] = 0x00;
                iHHSOutputReport[5] = 0x02;
                iHHSOutputReport[6] = 0x00;
                iHHSOutputReport[7] = (byte)DACWiper2Slider.Value;
                WRITE_IO_REPORT = true;
            }
        }

        private void DACWiper2Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Wiper2Timer.Stop();
            Wiper2Timer.Start();
        }

        /// <summary>
        /// Same write with wiper index 3 in byte 5.
        /// </summary>
        private void Wiper3Timer_Tick(object sender, EventArgs e)
        {
            Wiper3Timer.Stop();
            if (dataContext.iSADeviceDetected)
            {
                iHHSOutputReport[0] = 0x01;
                iHHSOutputReport[1] = 0x21;
                iHHSOutputReport[3] = 0x01;
                iHHSOutputReport[4] = 0x00;
                iHHSOutputReport[5] = 0x03;
                iHHSOutputReport[6] = 0x00;
                iHHSOutputReport[7] = (byte)DACWiper3Slider.Value;
                WRITE_IO_REPORT = true;
            }
        }

        private void DACWiper3Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Wiper3Timer.Stop();
            Wiper3Timer.Start();
        }

        /// <summary>
        /// Stores the whole port E pin state for the selected map under command 0x05. P3, P2, P1
        /// and P0 map to bits 0x40, 0x20, 0x08 and 0x02 of byte 8, and P_Sel to 0x80 of byte 7. For
        /// example, P0 and P2 checked with P_Sel off give byte 8 = 0x22 and byte 7 = 0x00.
        /// </summary>
        private void StorePortEButton_Click(object sender, RoutedEventArgs e)
        {

            iHHSOutputReport[0] = 0x01;
            iHHSOutputReport[1] = 0x05;
            iHHSOutputReport[2] = (byte)MapComboBox.SelectedIndex;
            iHHSOutputReport[3] = 0x02;
            iHHSOutputReport[4] = 0x00;
            // Bytes 5 and 6 form a mask, apparently of which bits of the port the write affects;
            // its high byte is the union of the P0 to P3 bits used in byte 8.
            iHHSOutputReport[5] = DDS.PORT_E_MASK & 0xFF;
            iHHSOutputReport[6] = DDS.PORT_E_MASK >> 8;

            // Both value bytes start at zero so that only checked boxes set bits. Byte 7 can be
            // assigned outright because P_Sel is its only bit.
            iHHSOutputReport[7] = 0x00;
            iHHSOutputReport[8] = 0x00;
            if (P3checkBox.IsChecked == true)
                iHHSOutputReport[8] |= 0x40;
            if (P2checkBox.IsChecked == true)
                iHHSOutputReport[8] |= 0x20;
            if (P1checkBox.IsChecked == true)
                iHHSOutputReport[8] |= 0x08;
            if (P0checkBox.IsChecked == true)
                iHHSOutputReport[8] |= 0x02;
            if (P_SelcheckBox.IsChecked == true)
                iHHSOutputReport[7] = 0x80;
            WRITE_IO_REPORT = true;
        }

        private void ReadPortEButton_Click(object sender, RoutedEventArgs e)
        {
            iHHSOutputReport[0] = 0x01;      //FWRev report ID
            iHHSOutputReport[1] = 0xa5;      //read port E
            iHHSOutputReport[3] = 0x02;      //request length in 32 bits
            iHHSOutputReport[4] = 0x00;
            iHHSOutputReport[5] = 0x00;
            iHHSOutputReport[6] = 0x00;
            WRITE_IO_REPORT = true;
        }

        /// <summary>
        /// On an iSA device, writes only the P0 pin with command 0x25: mask 0x0200 (low byte in 5,
        /// high byte in 6) and value 0x0200 when checked or 0 when cleared, so other port E pins
        /// stay as they are. On an iHHS device, isChecked is ignored and SetProfileControl rebuilds
        /// the whole profile word from dataContext.
        /// </summary>
        private void P0SelcheckBox_Changed(bool isChecked)
        {
            if (dataContext.iSADeviceDetected)
            {
                iHHSOutputReport[0] = 0x01;
                iHHSOutputReport[1] = 0x25;
                iHHSOutputReport[3] = 0x02;
                iHHSOutputReport[4] = 0x00;
                iHHSOutputReport[5] = 0x00;
                iHHSOutputReport[6] = 0x02;
                iHHSOutputReport[7] = 0x00;

                if (isChecked)
                    iHHSOutputReport[8] = 0x02;
                else
                    iHHSOutputReport[8] = 0x00;
                WRITE_IO_REPORT = true;
            }
            else if (dataContext.iHHSDeviceDetected)
            {
                SetProfileControl();
            }
        }

        /// <summary>
        /// Same masked write for P1, using bit 0x08 of the high byte (mask 0x0800), which matches
        /// the bit StorePortEButton_Click uses.
        /// </summary>
        private void P1SelcheckBox_Changed(bool isChecked)
        {
            if (dataContext.iSADeviceDetected)
            {
                iHHSOutputReport[0] = 0x01;
                iHHSOutputReport[1] = 0x25;
                iHHSOutputReport[3] = 0x02;
                iHHSOutputReport[4] = 0x00;
                iHHSOutputReport[5] = 0x00;
                iHHSOutputReport[6] = 0x08;
                iHHSOutputReport[7] = 0x00;

                if (isChecked)
                    iHHSOutputReport[8] = 0x08;
                else
                    iHHSOutputReport[8] = 0x00;
                WRITE_IO_REPORT = true;
            }
            else if (dataContext.iHHSDeviceDetected)
            {
                SetProfileControl();
            }
        }

        /// <summary>
        /// Same masked write for P2, with mask 0x2000.
        /// </summary>
        private void P2SelcheckBox_Changed(bool isChecked)
        {
            if (dataContext.iSADeviceDetected)
            {
                iHHSOutputReport[0] = 0x01;
                iHHSOutputReport[1] = 0x25;
                iHHSOutputReport[3] = 0x02;
                iHHSOutputReport[4] = 0x00;
                iHHSOutputReport[5] = 0x00;
                iHHSOutputReport[6] = 0x20;
                iHHSOutputReport[7] = 0x00;

                if (isChecked)
                    iHHSOutputReport[8] = 0x20;
                else
                    iHHSOutputReport[8] = 0x00;
                WRITE_IO_REPORT = true;
            }
            else if (dataContext.iHHSDeviceDetected)
            {
                SetProfileControl();
            }
        }

        /// <summary>
        /// Same masked write for P3, with mask 0x4000.
        /// </summary>
        private void P3SelcheckBox_Changed(bool isChecked)
        {
            if (dataContext.iSADeviceDetected)
            {
                iHHSOutputReport[0] = 0x01;
                iHHSOutputReport[1] = 0x25;
                iHHSOutputReport[3] = 0x02;
                iHHSOutputReport[4] = 0x00;
                iHHSOutputReport[5] = 0x00;
                iHHSOutputReport[6] = 0x40;
                iHHSOutputReport[7] = 0x00;

                if (isChecked)
                    iHHSOutputReport[8] = 0x40;
                else
                    iHHSOutputReport[8] = 0x00;
                WRITE_IO_REPORT = true;
            }
            else if (dataContext.iHHSDeviceDetected)
            {
                SetProfileControl();
            }
        }

        /// <summary>
        /// The Checked and Unchecked handlers below pass the new state straight through, so every
        /// toggle sends one report.
        /// </summary>
        private void P0checkBox_Unchecked(object sender, RoutedEventArgs e)
        {
            P0SelcheckBox_Changed(false);
        }

        private void P0checkBox_Checked(object sender, RoutedEventArgs e)
        {
            P0SelcheckBox_Changed(true);
        }

        private void P1checkBox_Unchecked(object sender, RoutedEventArgs e)
        {
            P1SelcheckBox_Changed(false);
        }

        private void P1checkBox_Checked(object sender, RoutedEventArgs e)
        {
            P1SelcheckBox_Changed(true);
        }

        private void P2checkBox_Unchecked(object sender, RoutedEventArgs e)
        {
            P2SelcheckBox_Changed(false);
        }

        private void P2checkBox_Checked(object sender, RoutedEventArgs e)
        {
            P2SelcheckBox_Changed(true);
        }

        private void P3checkBox_Unchecked(object sender, RoutedEventArgs e)
        {
            P3SelcheckBox_Changed(false);
        }

        private void P3checkBox_Checked(object sender, RoutedEventArgs e)
        {
            P3SelcheckBox_Changed(true);
        }

        /// <summary>
        /// Unlike P0 to P3, P_Sel lives in the low byte: mask 0x0080 in byte 5, and value 0x80 in
        /// byte 7 when checked, with byte 8 cleared.
        /// </summary>
        private void P_SelcheckBox_Changed(bool isChecked)
        {
            if (dataContext.iSADeviceDetected)
                {
                iHHSOutputReport[0] = 0x01;
                iHHSOutputReport[1] = 0x25;
                iHHSOutputReport[3] = 0x02;
                iHHSOutputReport[4] = 0x00;
                iHHSOutputReport[5] = 0x80;
                iHHSOutputReport[6] = 0x00;
                iHHSOutputReport[8] = 0x00;
                if ( isChecked)
                    iHHSOutputReport[7] = 0x80;
                else
                    iHHSOutputReport[7] = 0x00;
                WRITE_IO_REPORT = true;
            }

            else if (dataContext.iHHSDeviceDetected)
            {
                SetProfileControl();
            }
        }

        private void P_SelcheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            P_SelcheckBox_Changed(false); 
        }

        private void P_SelcheckBox_Checked(object sender, RoutedEventArgs e)
        {
            P_SelcheckBox_Changed(true); 
        }

        /// <summary>
        /// Builds the 16-bit profile pin control word and sends it on the separate control report.
        /// Bits 0 to 3 are P0 to P3, 0x10 is Profile_Enable, and 0x20 is set when PortE_PSel is
        /// false. For example, Profile_Enable on, PSel off and only P1 on give 0x0032.
        /// </summary>
        private void SetProfileControl()
        {
            if (dataContext.iHHSDeviceDetected)
            {
                

                // BlockAutoStatusRequests is set to true and is not cleared in this method.
                BlockAutoStatusRequests = true;
                ushort profileControl = 0;
                if (dataContext.Profile_Enable)
                    profileControl |= 0x10;
                if (dataContext.PortE_PSel == false)
                    profileControl |= 0x20;
                if (dataContext.PortE_P0)
                    profileControl |= 0x0001;
                if (dataContext.PortE_P1)
                    profileControl |= 0x0002;
                if (dataContext.PortE_P2)
                    profileControl |= 0x0004;
                if (dataContext.PortE_P3)
                    profileControl |= 0x0008;
                iHHSControlOutputReport[0] = iHHSControlReportID;
                iHHSControlOutputReport[1] = DDS.PROFILE_PIN_CONTROL;
                // Unlike the IO reports, the control report puts the high byte first: 0x0032
                // becomes byte 2 = 0x00 and byte 3 = 0x32.
                iHHSControlOutputReport[2] = (byte)(profileControl >> 8);         
                iHHSControlOutputReport[3] = (byte)profileControl;
                iHHSControlOutputReport[4] = 0x00;     
                iHHSControlOutputReport[5] = 0x00;      
                iHHSControlOutputReport[6] = 0x00;      
                iHHSControlOutputReport[7] = 0x00;      
                WRITE_CONTROL_REPORT = true;
            }
        }

        /// <summary>
        /// Toggling the profile enable box has an effect only on an iHHS device, where it resends
        /// the profile word.
        /// </summary>
        private void P_SelEnablecheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (dataContext.iHHSDeviceDetected)
            {
                SetProfileControl();
            }
        }

        private void P_SelEnablecheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (dataContext.iHHSDeviceDetected)
            {
                SetProfileControl();
            }
        }

        private void ReadPortDButton_Click(object sender, RoutedEventArgs e)
        {
            iHHSOutputReport[0] = 0x01;      //FWRev report ID
            iHHSOutputReport[1] = 0xa4;      //read port D
            iHHSOutputReport[3] = 0x02;      //request length in 32 bits
            iHHSOutputReport[4] = 0x00;
            iHHSOutputReport[5] = 0x00;
            iHHSOutputReport[6] = 0x00;
            WRITE_IO_REPORT = true;
        }


        /// <summary>
        /// Stores port D outputs for the selected map under command 0x04. LEDs 1 to 4 set bits
        /// 0x10, 0x20, 0x40 and 0x80 of byte 8, GBias sets 0x08 of byte 8, and IO2 and IO3 set 0x04
        /// and 0x08 of byte 7. For example, LED 1 and IO3 checked give byte 8 = 0x10 and byte 7 =
        /// 0x08.
        /// </summary>
        private void StorePortDButton_Click(object sender, RoutedEventArgs e)
        {
            iHHSOutputReport[0] = 0x01;
            iHHSOutputReport[1] = 0x04;
            iHHSOutputReport[2] = (byte)MapComboBox.SelectedIndex;
            iHHSOutputReport[3] = 0x02;
            iHHSOutputReport[4] = 0x00;
            // Bytes 5 and 6 hold the mask of the port D bits this write may change.
            iHHSOutputReport[5] = DDS.PORT_D_MASK & 0xFF;
            iHHSOutputReport[6] = DDS.PORT_D_MASK >> 8;

            // Both value bytes start at zero, and each checked box ORs in its bit.
            iHHSOutputReport[7] = 0x00;

            iHHSOutputReport[8] = 0x00;

            if (Led1checkBox.IsChecked == true)
                iHHSOutputReport[8] |= 0x10;


            if (Led2checkBox.IsChecked == true)
                iHHSOutputReport[8] |= 0x20;

            if (Led3checkBox.IsChecked == true)
                iHHSOutputReport[8] |= 0x40;

            if (Led4checkBox.IsChecked == true)
                iHHSOutputReport[8] |= 0x80;

            if (GBiascheckBox.IsChecked == true)
                iHHSOutputReport[8] |= 0x08;

            if (IO2checkBox.IsChecked == true)
                iHHSOutputReport[7] |= 0x04;

            if (IO3checkBox.IsChecked == true)
                iHHSOutputReport[7] |= 0x08;


            WRITE_IO_REPORT = true;
        }


        /// <summary>
        /// Writes only the GBias bit (mask 0x0800, command 0x24) for the selected map. Inhibit sets
        /// it to 1 and GBiasEnableButton_Click clears it; it is the same bit GBiascheckBox sets in
        /// StorePortDButton_Click.
        /// </summary>
        private void GBiasInhibitButton_Click(object sender, RoutedEventArgs e)
        {
            iHHSOutputReport[0] = 0x01;
            iHHSOutputReport[1] = 0x24;
            iHHSOutputReport[2] = (byte)MapComboBox.SelectedIndex;
            iHHSOutputReport[3] = 0x02;
            iHHSOutputReport[4] = 0x00;
            iHHSOutputReport[5] = 0x00;
            iHHSOutputReport[6] = 0x08;
            iHHSOutputReport[7] = 0x00;
            iHHSOutputReport[8] = 0x08;

            WRITE_IO_REPORT = true;
        }

        private void GBiasEnableButton_Click(object sender, RoutedEventArgs e)
        {
            iHHSOutputReport[0] = 0x01;
            iHHSOutputReport[1] = 0x24;
            iHHSOutputReport[2] = (byte)MapComboBox.SelectedIndex;
            iHHSOutputReport[3] = 0x02;
            iHHSOutputReport[4] = 0x00;
            iHHSOutputReport[5] = 0x00;
            iHHSOutputReport[6] = 0x08;
            iHHSOutputReport[7] = 0x00;
            iHHSOutputReport[8] = 0x00;
            WRITE_IO_REPORT = true;
        }

        /// <summary>
        /// Debounced MCU DAC write for an iHHS device under command 0x27, with the code's low byte
        /// in byte 7 and high byte in byte 8.
        /// </summary>
        private void iHHSMCUDACWiperTimer_Tick(object sender, EventArgs e)
        {
            iHHSMcuDac0WiperTimer.Stop();
            if (dataContext.iHHSDeviceDetected)
            {
                iHHSOutputReport[0] = 0x01;
                iHHSOutputReport[1] = 0x27;
                iHHSOutputReport[3] = 0x02;
                iHHSOutputReport[4] = 0x00;
                iHHSOutputReport[5] = 0x00;
                iHHSOutputReport[6] = 0x00;

                // The MCU DAC should be a 12 bit value but uses int16_t
                ushort dacValue = (ushort)(0.5 + 4095.0 * iHHSMCUDACSlider.Value / 10);
                
                // A slider value v becomes v * 4095 / 10, rounded. For example, 5.0 gives 2047.5 +
                // 0.5 = 2048 = 0x0800, so byte 7 = 0x00 and byte 8 = 0x08; 10.0 gives 4095.
                iHHSOutputReport[7] = (byte)dacValue;
                iHHSOutputReport[8] = (byte)(dacValue / 256);
                WRITE_IO_REPORT = true;
            }
        }

        private void iHHSMCUDACSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            iHHSMcuDac0WiperTimer.Stop();
            iHHSMcuDac0WiperTimer.Start();
        }

        /// <summary>
        /// Same read request as ReadDACButton_Click.
        /// </summary>
        private void ReadiHHSDACButton_Click(object sender, RoutedEventArgs e)
        {
            iHHSOutputReport[0] = 0x01;      //FWRev report ID
            iHHSOutputReport[1] = 0xa1;      //get wiper 
            iHHSOutputReport[3] = 0x04;      //request length in 32 bits
            iHHSOutputReport[4] = 0x00;
            iHHSOutputReport[5] = 0x00;
            iHHSOutputReport[6] = 0x00;
            WRITE_IO_REPORT = true;
        }

        private void StoreiHHSDACButton_Click(object sender, RoutedEventArgs e)
        {
            //0x01: USB report data : 
            //0x01: store to eeprom, MapID : Desired Map behavior to affect. Length=0x04,
            // MSB = 0x00, LSB = 0x00, 
            //DACWiper0, DACWiper1, DACWiper2, DACWiper3 scaled to 0..255

            iHHSOutputReport[0] = 0x01;
            iHHSOutputReport[1] = 0x01;
            iHHSOutputReport[2] = (byte)MapComboBox.SelectedIndex;      //map
            iHHSOutputReport[3] = 0x04;
            iHHSOutputReport[4] = 0x00;
            iHHSOutputReport[5] = 0x00;
            iHHSOutputReport[6] = 0x00;
            // Each wiper maps its slider range onto 0 to 255 with rounding. For example, Min 0,
            // Max 10 and Value 5 give 0.5 + 127.5 = 128, and Value 10 gives 255.5, truncated to
            // 255.
            iHHSOutputReport[7] = (byte)(0.5 + (255 * (iHHSDACWiper0Slider.Value - iHHSDACWiper0Slider.Minimum) / (iHHSDACWiper0Slider.Maximum - iHHSDACWiper0Slider.Minimum)));
            iHHSOutputReport[8] = (byte)(0.5 + (255 * (iHHSDACWiper1Slider.Value - iHHSDACWiper1Slider.Minimum) / (iHHSDACWiper1Slider.Maximum - iHHSDACWiper1Slider.Minimum)));
            
            iHHSOutputReport[9] = (byte)(0.5 + (255 * (iHHSDACWiper2Slider.Value - iHHSDACWiper2Slider.Minimum) / (iHHSDACWiper2Slider.Maximum - iHHSDACWiper2Slider.Minimum)));
            iHHSOutputReport[10] = (byte)(0.5 + (255 * (iHHSDACWiper3Slider.Value - iHHSDACWiper3Slider.Minimum) / (iHHSDACWiper3Slider.Maximum - iHHSDACWiper3Slider.Minimum)));

            WRITE_IO_REPORT = true;
        }

        /// <summary>
        /// Debounced wiper 0 write for an iHHS device. It uses the same command 0x21 layout as
        /// Wiper0Timer_Tick, but scales the value from the slider range to 0 to 255 as
        /// StoreiHHSDACButton_Click does.
        /// </summary>
        private void iHHSWiper0Timer_Tick(object sender, EventArgs e)
        {
            iHHSWiper0Timer.Stop();
            if (dataContext.iHHSDeviceDetected)
            {
                iHHSOutputReport[0] = 0x01;
                iHHSOutputReport[1] = 0x21;
                iHHSOutputReport[3] = 0x01;
                iHHSOutputReport[4] = 0x00;
                iHHSOutputReport[5] = 0x00;
                iHHSOutputReport[6] = 0x00;
                iHHSOutputReport[7] = (byte)(0.5 + (255 * (iHHSDACWiper0Slider.Value-iHHSDACWiper0Slider.Minimum)/ (iHHSDACWiper0Slider.Maximum - iHHSDACWiper0Slider.Minimum)));
                WRITE_IO_REPORT = true;
            }
        }

        private void iHHSDACWiper0Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            iHHSWiper0Timer.Stop();
            iHHSWiper0Timer.Start();
        }

        /// <summary>
        /// Same scaled write, with wiper index 1 in byte 5.
        /// </summary>
        private void iHHSWiper1Timer_Tick(object sender, EventArgs e)
        {
            iHHSWiper1Timer.Stop();
            if (dataContext.iHHSDeviceDetected)
            {
                iHHSOutputReport[0] = 0x01;
                iHHSOutputReport[1] = 0x21;
                iHHSOutputReport[3] = 0x01;
                iHHSOutputReport[4] = 0x00;
                iHHSOutputReport[5] = 0x01;
                iHHSOutputReport[6] = 0x00;
                iHHSOutputReport[7] = (byte)(0.5 + (255 * (iHHSDACWiper1Slider.Value - iHHSDACWiper1Slider.Minimum) / (iHHSDACWiper1Slider.Maximum - iHHSDACWiper1Slider.Minimum)));
                WRITE_IO_REPORT = true;
            }
        }

        private void iHHSDACWiper1Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            iHHSWiper1Timer.Stop();
            iHHSWiper1Timer.Start();
        }

        /// <summary>
        /// Same scaled write, with wiper index 2 in byte 5.
        /// </summary>
        private void iHHSWiper2Timer_Tick(object sender, EventArgs e)
        {
            iHHSWiper2Timer.Stop();
            if (dataContext.iHHSDeviceDetected)
            {
                iHHSOutputReport[0] = 0x01;
                iHHSOutputReport[1] = 0x21;
                iHHSOutputReport[3] = 0x01;
                iHHSOutputReport[4] = 0x00;
                iHHSOutputReport[5] = 0x02;
                iHHSOutputReport[6] = 0x00;
                iHHSOutputReport[7] = (byte)(0.5 + (255 * (iHHSDACWiper2Slider.Value - iHHSDACWiper2Slider.Minimum) / (iHHSDACWiper2Slider.Maximum - iHHSDACWiper2Slider.Minimum)));
                WRITE_IO_REPORT = true;
            }
        }

        private void iHHSDACWiper2Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Skips the debounce while iHHSWiper2Timer is still null.
            if (iHHSWiper2Timer != null)
            {
                iHHSWiper2Timer.Stop();
                iHHSWiper2Timer.Start();
            }
        }

        /// <summary>
        /// Same scaled write, with wiper index 3 in byte 5.
        /// </summary>
        private void iHHSWiper3Timer_Tick(object sender, EventArgs e)
        {
            iHHSWiper3Timer.Stop();
            if (dataContext.iHHSDeviceDetected)
            {
                iHHSOutputReport[0] = 0x01;
                iHHSOutputReport[1] = 0x21;
                iHHSOutputReport[3] = 0x01;
                iHHSOutputReport[4] = 0x00;
                iHHSOutputReport[5] = 0x03;
                iHHSOutputReport[6] = 0x00;
                iHHSOutputReport[7] = (byte)(0.5 + (255 * (iHHSDACWiper3Slider.Value - iHHSDACWiper3Slider.Minimum) / (iHHSDACWiper3Slider.Maximum - iHHSDACWiper3Slider.Minimum)));
                WRITE_IO_REPORT = true;
            }
        }

        private void iHHSDACWiper3Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            iHHSWiper3Timer.Stop();
            iHHSWiper3Timer.Start();
        }

        private void ReadPortCButton_Click(object sender, RoutedEventArgs e)
        {
            iHHSOutputReport[0] = 0x01;      //FWRev report ID
            iHHSOutputReport[1] = 0xa6;      //read port C
            iHHSOutputReport[3] = 0x02;      //request length in 32 bits
            iHHSOutputReport[4] = 0x00;
            iHHSOutputReport[5] = 0x00;
            iHHSOutputReport[6] = 0x00;
            WRITE_IO_REPORT = true;
        }

        /// <summary>
        /// For an iHHS device, writes the bits of bitMask on port C with command 0x26. The mask
        /// goes to bytes 5 and 6, low byte first, and the value equals the mask when checked or 0
        /// when cleared, so all masked bits are set or cleared together.
        /// </summary>
        private void PortCcheckBox_Changed(bool isChecked, ushort bitMask)
        {
            if (dataContext.iHHSDeviceDetected)
            {
                iHHSOutputReport[0] = 0x01;
                iHHSOutputReport[1] = 0x26;
                iHHSOutputReport[3] = 0x02;
                iHHSOutputReport[4] = 0x00;
                iHHSOutputReport[5] = 0x00;
                iHHSOutputReport[5] = (byte)bitMask;
                iHHSOutputReport[6] = (byte)(bitMask >> 8);
                if (isChecked)
                {
                    iHHSOutputReport[7] = (byte)bitMask;
                    iHHSOutputReport[8] = (byte)(bitMask >> 8);
                }
                else
                {
                    iHHSOutputReport[7] = iHHSOutputReport[8] = 0x00;
                }
                WRITE_IO_REPORT = true;
            }
        }

        /// <summary>
        /// Both handlers drive the DDS.INT_TRIG bit through PortCcheckBox_Changed.
        /// </summary>
        private void INT_TRIcheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            PortCcheckBox_Changed(false, DDS.INT_TRIG);
        }

        private void INT_TRIcheckBox_Checked(object sender, RoutedEventArgs e)
        {
            PortCcheckBox_Changed(true, DDS.INT_TRIG);
        }

        private void ReadPortGButton_Click(object sender, RoutedEventArgs e)
        {
            iHHSOutputReport[0] = 0x01;      //FWRev report ID
            iHHSOutputReport[1] = 0xa5;      //read port G
            iHHSOutputReport[3] = 0x02;      //request length in 32 bits
            iHHSOutputReport[4] = 0x00;
            iHHSOutputReport[5] = 0x00;
            iHHSOutputReport[6] = 0x00;
            WRITE_IO_REPORT = true;
        }

        /// <summary>
        /// Same masked write as PortCcheckBox_Changed, but on port E with command 0x25, the command
        /// the iSA P0 to P3 handlers use. For example, bitMask 0x0208 checked sends mask and value
        /// 0x08 in the low byte and 0x02 in the high byte.
        /// </summary>
        private void PortEcheckBox_Changed(bool isChecked, ushort bitMask)
        {
            if (dataContext.iHHSDeviceDetected)
            {
                iHHSOutputReport[0] = 0x01;
                iHHSOutputReport[1] = 0x25;
                iHHSOutputReport[3] = 0x02;
                iHHSOutputReport[4] = 0x00;
                iHHSOutputReport[5] = (byte)bitMask; 
                iHHSOutputReport[6] = (byte)(bitMask >> 8);
                if (isChecked)
                {
                    iHHSOutputReport[7] = (byte)bitMask;
                    iHHSOutputReport[8] = (byte)(bitMask >> 8);
                }
                else
                {
                    iHHSOutputReport[7] = iHHSOutputReport[8] = 0x00;
                }
                WRITE_IO_REPORT = true;
            }
        }
    }
}
