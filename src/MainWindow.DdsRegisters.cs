/*
 * Moves DDS register values between the window's controls, the dataContext register model and the
 * shared iHHSOutputReport buffer. GenerateDDSValues turns slider and text-box settings into
 * per-channel register words, and RestoreDDSValues decodes those words back into the controls
 * using the inverse scale factors, so the two must change together. The Read and Send methods only
 * format a command into iHHSOutputReport and raise WRITE_IO_REPORT; each call overwrites the
 * header bytes of the one before. Most button handlers do not call them directly: they start the
 * DDSsendState or DDSreadState sequence, and only when that sequence is IDLE.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using System.Globalization;
using DDSDeclarations;

namespace iHHSApplication
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Depth-first search of the visual tree below obj, returning the first descendant of type
        /// childItem, or null if there is none. A child's whole subtree is searched before its next
        /// sibling, so a match nested under an earlier child wins over a direct child further
        /// along.
        /// </summary>
        private childItem FindVisualChild<childItem>(DependencyObject obj)
            where childItem : DependencyObject
        {
            // The child count is read again on every pass, and a leaf with no children ends its
            // loop at once.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);

                if (child != null && child is childItem)
                    return (childItem)child;

                else
                {
                    // Recurses only into children that are not themselves a match, so the search
                    // goes no deeper than the first hit on each branch.
                    childItem childOfChild = FindVisualChild<childItem>(child);

                    if (childOfChild != null)
                        return childOfChild;
                }
            }

            // Reached when no child and no deeper descendant has the requested type.
            return null;
        }


        // Read values

        private void ReadDDSChan(byte channel)
        {
            // Stages a read of one channel's registers: 88 bytes, starting at Reg_CFR, with byte 6
            // holding that channel's enable bit. A null or empty buffer makes the call do nothing,
            // and WRITE_IO_REPORT is then not raised. The method only fills the header and sets
            // the flag; it does no I/O itself.
            if (iHHSOutputReport != null)
                if (iHHSOutputReport.Length > 0)
                {
                    iHHSOutputReport[0] = 0x1;
                    iHHSOutputReport[1] = 160;   // Read DDS Command
                    iHHSOutputReport[2] = 0;     // not used
                    iHHSOutputReport[3] = 88;    // Length Low: the 22 channel registers, 4 bytes each
                    iHHSOutputReport[4] = 0;     // Length High
                    iHHSOutputReport[5] = DDS.Reg_CFR; // Address Low; Address High selects the channel
                    // A channel outside 0 to 3 matches no case, so byte 6 keeps whatever an
                    // earlier report left there.
                    switch (channel)
                    {
                        case 0:
                            iHHSOutputReport[6] = DDS.CSR_CHANNEL0_ENABLE; // Channel 0
                            break;
                        case 1:
                            iHHSOutputReport[6] = DDS.CSR_CHANNEL1_ENABLE; // Channel 1
                            break;
                        case 2:
                            iHHSOutputReport[6] = DDS.CSR_CHANNEL2_ENABLE; // Channel 2
                            break;
                        case 3:
                            iHHSOutputReport[6] = DDS.CSR_CHANNEL3_ENABLE; // Channel 3
                            break;
                    }
                    // Set last, after every header byte is in place.
                    WRITE_IO_REPORT = true;
                }

        }

        /// <summary>
        /// Stages a read of the three control registers, 12 bytes from Reg_CSR. Byte 6 is zero
        /// because these registers belong to no channel. It has the same null and empty-buffer
        /// guard as ReadDDSChan.
        /// </summary>
        private void ReadDDSCtrl()
        {
            if (iHHSOutputReport != null)
                if (iHHSOutputReport.Length > 0)
                {
                    iHHSOutputReport[0] = 0x1;
                    iHHSOutputReport[1] = 160;   // Read DDS Command
                    iHHSOutputReport[2] = 0;     // not used
                    iHHSOutputReport[3] = 12;    // Length Low: the 3 control registers, 4 bytes each
                    iHHSOutputReport[4] = 0;     // Length High
                    iHHSOutputReport[5] = DDS.Reg_CSR; // Address Low
                    iHHSOutputReport[6] = 0;     // Address High: no channel
                    WRITE_IO_REPORT = true;
                }
        }

        /// <summary>
        /// Starts the read sequence at the control registers, but only when no read is already
        /// running; a click while busy is ignored. Unlike DDSReadButton_Click, it leaves
        /// DDSreadState.channel as it was.
        /// </summary>
        private void ReadDDSControlRegsButton_Click(object sender, RoutedEventArgs e)
        {
            if (DDSreadState.Action == stateVariables.ActionEnum.IDLE)
            {
                DDSreadState.map = 0;
                DDSreadState.Action = stateVariables.ActionEnum.CtrlRegs;
            }
        }

        // Write values

        private void SendDdsCtrl(byte map, bool storeFlag)
        {
            // Stages a write of FR1 and FR2 from dataContext.ControlRegisters into map 'map'.
            // storeFlag picks command byte 0 over 32; in both cases the payload is the same 8
            // bytes.
            if (iHHSOutputReport != null)
                if (iHHSOutputReport.Length > 0)
                {
                    iHHSOutputReport[0] = 0x1;
                    // storeFlag is the only difference between the two command codes; everything
                    // else in the report is identical.
                    if (storeFlag)
                        iHHSOutputReport[1] = 0;    // DDS Config
                    else
                        iHHSOutputReport[1] = 32;   // DDS Config
                    iHHSOutputReport[2] = map;      // MapId
                    iHHSOutputReport[3] = 8;        // Length Low: FR1 and FR2, 4 bytes each
                    iHHSOutputReport[4] = 0;        // Length High
                    iHHSOutputReport[5] = DDS.Reg_FR1; // Address Low
                    iHHSOutputReport[6] = 0;        // Address High
                    // Each register goes out little-endian, four bytes each. For example, FR1 =
                    // 0x123456 gives bytes 7 to 10 as 0x56, 0x34, 0x12, 0x00, and FR2 follows in
                    // bytes 11 to 14.
                    uint val = dataContext.ControlRegisters.FR1_Reg;
                    iHHSOutputReport[7] = (byte)(val & 0xFF);
                    iHHSOutputReport[8] = (byte)((val >> 8) & 0xFF);
                    iHHSOutputReport[9] = (byte)((val >> 16) & 0xFF);
                    iHHSOutputReport[10] = (byte)((val >> 24) & 0xFF);
                    val = dataContext.ControlRegisters.FR2_Reg;
                    iHHSOutputReport[11] = (byte)(val & 0xFF);
                    iHHSOutputReport[12] = (byte)((val >> 8) & 0xFF);
                    iHHSOutputReport[13] = (byte)((val >> 16) & 0xFF);
                    iHHSOutputReport[14] = (byte)((val >> 24) & 0xFF);
                    WRITE_IO_REPORT = true;
                }
        }

        /// <summary>
        /// Sends command 0x80 with the selected map index and a zero length and address, so the
        /// report carries no payload. Unlike the other builders it does not check the buffer first,
        /// and it sends straight away rather than through a state sequence.
        /// </summary>
        private void MapButton_Click(object sender, RoutedEventArgs e)
        {
            iHHSOutputReport[0] = 0x1;
            // If nothing is selected, SelectedIndex is -1, and the byte cast turns that into 255.
            iHHSOutputReport[2] = (byte)MapComboBox.SelectedIndex;
            iHHSOutputReport[1] = 0x80;
            iHHSOutputReport[3] = 0;
            iHHSOutputReport[4] = 0;
            iHHSOutputReport[5] = 0;
            iHHSOutputReport[6] = 0;
            WRITE_IO_REPORT = true;
        }

        /// <summary>
        /// Stages one half of a channel's register block for map 'map'. Part one is 14 words from
        /// Reg_CFR and part two is 8 words from Reg_CW8: 22 words, or 88 bytes, matching the length
        /// that ReadDDSChan requests. A full channel therefore takes two calls, one with partTwo
        /// false and one with it true.
        /// </summary>
        private void SendDdsChan(int channel, byte map, bool partTwo, bool storeFlag)
        {
            if (iHHSOutputReport != null)
                if (iHHSOutputReport.Length > 0)
                {
                    iHHSOutputReport[0] = 0x1;
                    if (storeFlag)
                        iHHSOutputReport[1] = 0;    // DDS Config
                    else
                        iHHSOutputReport[1] = 32;   // DDS Config
                    iHHSOutputReport[2] = map;      // MapId
                    int address = DDS.Reg_CFR;
                    int count = 0;
                    // The length byte counts bytes, not words: 14 words gives 56, and 8 words
                    // gives 32.
                    if (!partTwo)
                    {
                        count = 14;
                        iHHSOutputReport[3] = (byte)(count * 4); // Count Low
                    }
                    else
                    {
                        count = 8;
                        iHHSOutputReport[3] = (byte)(count * 4); // Count Low
                        address = DDS.Reg_CW8;
                    }
                    iHHSOutputReport[4] = 0;        // Count High
                    // Only the low byte of the start address is sent, so the register constants
                    // must fit in a byte.
                    iHHSOutputReport[5] = (byte)address;// Address Low
                    // Cleared here and then replaced by the channel's enable bit; a channel
                    // outside 0 to 3 leaves it zero.
                    iHHSOutputReport[6] = 0;        // Addresss High
                    switch (channel)
                    {
                        case 0:
                            iHHSOutputReport[6] = DDS.CSR_CHANNEL0_ENABLE; // Channel 0
                            break;
                        case 1:
                            iHHSOutputReport[6] = DDS.CSR_CHANNEL1_ENABLE; // Channel 1
                            break;
                        case 2:
                            iHHSOutputReport[6] = DDS.CSR_CHANNEL2_ENABLE; // Channel 2
                            break;
                        case 3:
                            iHHSOutputReport[6] = DDS.CSR_CHANNEL3_ENABLE; // Channel 3
                            break;
                    }

                    // Payload bytes start at DDS.DATA_0, right after the header, and index
                    // advances by four per word.
                    int index = DDS.DATA_0;
                    uint registerValue;
                    DDS_Channel_Registers registers =
                                            dataContext.DDSChannels[channel].Channel_Registers;
                    // Because the address rises by one per word, the DDS constants decide which
                    // named fields fall inside each part.
                    for (int i = 0; i < count; i++)
                    {
                        registerValue = 0;
                        // The register address advances by one per word. Addresses with no case
                        // send zero.
                        switch (address)
                        {
                            default:
                                registerValue = 0;
                                break;
                            case DDS.Reg_CFR:
                                registerValue = registers.CFR_Reg;
                                break;
                            case DDS.Reg_CFTW0:
                                registerValue = registers.CFTW0_Reg;
                                break;
                            case DDS.Reg_CPOW0:
                                registerValue = registers.CPOW0_Reg;
                                break;
                            case DDS.Reg_ACR:
                                registerValue = registers.ACR_Reg;
                                break;
                            case DDS.Reg_LSRR:
                                registerValue = registers.LSRR_Reg;
                                break;
                            case DDS.Reg_RDW:
                                registerValue = registers.RDW_Reg;
                                break;
                            case DDS.Reg_FDW:
                                registerValue = registers.FDW_Reg;
                                break;
                            case DDS.Reg_CW1:
                                registerValue = registers.CW1_Reg;
                                break;
                            case DDS.Reg_CW2:
                                registerValue = registers.CW2_Reg;
                                break;
                            case DDS.Reg_CW3:
                                registerValue = registers.CW3_Reg;
                                break;
                            case DDS.Reg_CW4:
                                registerValue = registers.CW4_Reg;
                                break;
                            case DDS.Reg_CW5:
                                registerValue = registers.CW5_Reg;
                                break;
                            case DDS.Reg_CW6:
                                registerValue = registers.CW6_Reg;
                                break;
                            case DDS.Reg_CW7:
                                registerValue = registers.CW7_Reg;
                                break;
                            case DDS.Reg_CW8:
                                registerValue = registers.CW8_Reg;
                                break;
                            case DDS.Reg_CW9:
                                registerValue = registers.CW9_Reg;
                                break;
                            case DDS.Reg_CW10:
                                registerValue = registers.CW10_Reg;
                                break;
                            case DDS.Reg_CW11:
                                registerValue = registers.CW11_Reg;
                                break;
                            case DDS.Reg_CW12:
                                registerValue = registers.CW12_Reg;
                                break;
                            case DDS.Reg_CW13:
                                registerValue = registers.CW13_Reg;
                                break;
                            case DDS.Reg_CW14:
                                registerValue = registers.CW14_Reg;
                                break;
                            case DDS.Reg_CW15:
                                registerValue = registers.CW15_Reg;
                                break;

                        }
                        // Little-endian again: the low byte comes first, as in SendDdsCtrl.
                        iHHSOutputReport[index++] = (byte)(registerValue & 0xFF);
                        iHHSOutputReport[index++] = (byte)((registerValue>>8) & 0xFF);
                        iHHSOutputReport[index++] = (byte)((registerValue >> 16) & 0xFF);
                        iHHSOutputReport[index++] = (byte)((registerValue >> 24) & 0xFF);

                        // Moves to the next register address so the switch above picks the next
                        // field on the following pass.
                        address++;
                    }
                    WRITE_IO_REPORT = true;
                }

        }

        /// <summary>
        /// Builds a channel's CFR word. It starts from the stored Default, keeps only the bits the
        /// UI does not own, then adds the UI-controlled fields on top. RestoreDDSValues runs the
        /// inverse, using the same mask.
        /// </summary>
        private uint calculateCFRvalue(int chan)
        {
            CFRn_Channel_Register value = dataContext.Channels[chan].CFRSettings;
            uint returnValue;
            
            returnValue = value.Default;
            // 0x3F38FF keeps bits 0 to 7, 11 to 13 and 16 to 21, and clears bits 8 to 10, 14 and
            // 15, and 22 and up. Bit 10 is cleared here and never set again below.
            returnValue &= 0x3F38FF;    // Clear defaults

            // now the UI elements
            uint afpSelection = (uint)(value.AFPSelection & 0x3);
            uint tmpDacScaleSelection = (uint)(value.DacScaleSelection & 0x3);
            uint dacScaleSelection;
            // The DAC scale code swaps its two bits: UI choice 1 becomes 0b10 and choice 2 becomes
            // 0b01. RestoreDDSValues swaps them back.
            switch(tmpDacScaleSelection )
            {
                default:
                case 0:
                    dacScaleSelection = 0;
                    break;
                case 1:
                    dacScaleSelection = 0x02;
                    break;
                case 2:
                    dacScaleSelection = 0x01;
                    break;
                case 3:
                    dacScaleSelection = 0x03;
                    break;
                    
            }

            uint sweepSelection = (uint) (value.SweepSelection & 0x1);
            uint sweepType = (uint)(value.SweepType & 0x1);

            returnValue |= dacScaleSelection <<8;     // DAC Scale selection. Bits 8-9
            returnValue |= sweepSelection <<14;      // Sweep Sellection. Bit 14
            returnValue |= sweepType << 15;            // Sweep Type. Bit 15
            // With no profile selected, both sweep bits are forced off, whatever the sweep
            // settings hold.
            if (afpSelection == 0)                   // 0x0 - No profiles
            {
                returnValue &= 0xFF3FFF;                 // Clear bits 14 - 15
            }
            // afpSelection was masked to two bits, so after the shift it can only touch bits 22
            // and 23.
            returnValue |= (uint)(afpSelection << 22);    // Profile selections (bits 22-23)


            // Example: Default 0xFFFFFF, AFP 2, DAC scale 1, sweep selection 1, sweep type 0 gives
            // 0x3F38FF | 0x200 | 0x4000 | 0x800000 = 0xBF7AFF.
            return returnValue;
        }

        /// <summary>
        /// Decodes the register words in dataContext back into the FR text boxes, combo boxes, CFR
        /// settings and sliders of all four channels. The scale factors are the inverse of those in
        /// GenerateDDSValues, so a generate followed by a restore returns the slider values up to
        /// integer truncation.
        /// </summary>
        private void RestoreDDSValues()
        {
            uint fr1 = dataContext.ControlRegisters.FR1_Reg;
            // FR1 is shown as six hex digits. Bits 8 and 9 give the modulation level, bits 10 and
            // 11 the ramp, and bits 12 to 14 the profile pin assignment.
            FR1ActualValuetextBox.Text = fr1.ToString("X6");
            ModulationLevelComboBox.SelectedIndex = (int)((fr1 >> 8) & 3);
            RampComboBox.SelectedIndex = (int)((fr1 >> 10) & 3);
            ProfilePinChannelAssignmentsComboBox.SelectedIndex = (int)((fr1 >> 12) & 7);
            // The default view drops bits 8 to 15, the byte that the combo boxes above already
            // show.
            fr1 &= 0xFF00FF;
            FR1DefaultValuetextBox.Text = fr1.ToString("X6");

            // "X4" pads to at least four digits; a larger FR2 value still shows in full.
            FR2ActualValuetextBox.Text = dataContext.ControlRegisters.FR2_Reg.ToString("X4");
            FR2DefaultValuetextBox.Text = dataContext.ControlRegisters.FR2_Reg.ToString("X4");


            Channel channel;
            int chan;
            // Exactly four channels, 0 to 3, matching the channel cases in the send and read
            // builders.
            for (chan = 0; chan <= 3; chan++)
            {
                channel = dataContext.Channels[chan];
                uint cfrVal = dataContext.DDSChannels[chan].Channel_Registers.CFR_Reg;


                // Keeps the same bits that calculateCFRvalue keeps, so the UI fields it re-adds
                // later do not double up.
                channel.CFRSettings.Default = cfrVal & 0x3F38FF;// Clear unchangable bits

                // Now the UI elements
                channel.CFRSettings.AFPSelection = (int)((cfrVal >> 22) & 3);
                // The slider ranges are changed before the slider values are written below, so the
                // values land in ranges that fit the decoded profile type.
                ChangeSliderRange(channel.ID, channel.CFRSettings.AFPSelection, false);   

                // Linear sweep if possible
                bool linearSweepService = ((dataContext.FR1.ModLevelSelection == 0) &&
                                            (channel.CFRSettings.AFPSelection > 0));

                // The same bit swap as in calculateCFRvalue, run in reverse: register 0b01 is UI
                // choice 2 and 0b10 is UI choice 1.
                switch ((cfrVal >> 8) & 3)
                {
                    default:
                    case 0:
                        channel.CFRSettings.DacScaleSelection = 0;
                        break;
                    case 1:
                        channel.CFRSettings.DacScaleSelection = 2;
                        break;
                    case 2:
                        channel.CFRSettings.DacScaleSelection = 1;
                        break;
                    case 3:
                        channel.CFRSettings.DacScaleSelection = 3;
                        break;

                }
                
                channel.CFRSettings.SweepSelection = (int)((cfrVal >> 14) & 1);
                channel.CFRSettings.SweepType = (int)((cfrVal >> 15) & 1);
                channel.isLinearSweepEnabled = linearSweepService;
                channel.isLinearSweep = (channel.CFRSettings.SweepSelection == 1);
                EnableDisableChannelSweepMode(channel.ID, channel.isLinearSweep);

                CheckSetACRSliderEnable();

                // The tuning word is divided by 8589934.59 to get the slider's frequency:
                // 858993459 reads as 100.0. With the doubler on, the slider shows twice that, to
                // match the halving done in GenerateDDSValues.
                var sliderValue = (dataContext.DDSChannels[chan].Channel_Registers.CFTW0_Reg) / 8589934.59;
                if (dataContext.FrequencyDoublerEnabled)
                {
                    sliderValue *= 2;
                }
                channel.Sliders[0].Val = sliderValue;          // Frequency channel 0
                // Whichever way bit 0x1000 is set, amplitude comes from the low 10 bits, scaled so
                // that 1023 reads as 100.
                if ((dataContext.DDSChannels[chan].Channel_Registers.ACR_Reg & 0x1000) == 0x1000)
                {
                    sliderValue = (dataContext.DDSChannels[chan].Channel_Registers.ACR_Reg & 1023) / 10.23;// Amplitude channel 1
                }
                else
                {
                    sliderValue = (dataContext.DDSChannels[chan].Channel_Registers.ACR_Reg & 1023) / 10.23;// Amplitude channel 1
                }
                channel.Sliders[1].Val = sliderValue;
                // Phase comes from the low 14 bits: 16383 / 45.50833 is about 360.
                sliderValue = (dataContext.DDSChannels[chan].Channel_Registers.CPOW0_Reg & 0x3FFF)/45.50833333333333;// Phase channel 2
                channel.Sliders[2].Val = sliderValue;

                // Sliders 3 to 17 map one-to-one onto CW1 to CW15; this is the same pairing
                // GenerateDDSValues writes.
                for (var i = 3; i <= 17; i++)
                {
                    uint regToDisplay = 0;
                    switch (i)
                    {
                        case 3:
                            regToDisplay = dataContext.DDSChannels[chan].Channel_Registers.CW1_Reg;
                            break;
                        case 4:
                            regToDisplay = dataContext.DDSChannels[chan].Channel_Registers.CW2_Reg;
                            break;
                        case 5:
                            regToDisplay = dataContext.DDSChannels[chan].Channel_Registers.CW3_Reg;
                            break;
                        case 6:
                            regToDisplay = dataContext.DDSChannels[chan].Channel_Registers.CW4_Reg;
                            break;
                        case 7:
                            regToDisplay = dataContext.DDSChannels[chan].Channel_Registers.CW5_Reg;
                            break;
                        case 8:
                            regToDisplay = dataContext.DDSChannels[chan].Channel_Registers.CW6_Reg;
                            break;
                        case 9:
                            regToDisplay = dataContext.DDSChannels[chan].Channel_Registers.CW7_Reg;
                            break;
                        case 10:
                            regToDisplay = dataContext.DDSChannels[chan].Channel_Registers.CW8_Reg;
                            break;
                        case 11:
                            regToDisplay = dataContext.DDSChannels[chan].Channel_Registers.CW9_Reg;
                            break;
                        case 12:
                            regToDisplay = dataContext.DDSChannels[chan].Channel_Registers.CW10_Reg;
                            break;
                        case 13:
                            regToDisplay = dataContext.DDSChannels[chan].Channel_Registers.CW11_Reg;
                            break;
                        case 14:
                            regToDisplay = dataContext.DDSChannels[chan].Channel_Registers.CW12_Reg;
                            break;
                        case 15:
                            regToDisplay = dataContext.DDSChannels[chan].Channel_Registers.CW13_Reg;
                            break;
                        case 16:
                            regToDisplay = dataContext.DDSChannels[chan].Channel_Registers.CW14_Reg;
                            break;
                        case 17:
                            regToDisplay = dataContext.DDSChannels[chan].Channel_Registers.CW15_Reg;
                            break;
                    }
                    // How a CW word is decoded depends on the channel's profile type: 0 shows
                    // zero, 1 is amplitude, 2 is frequency and 3 is phase.
                    switch (channel.CFRSettings.AFPSelection)
                    {
                        default:
                        case 0:
                            sliderValue = 0;
                            break;
                        case 1:
                            // Amplitude profiles keep their 10-bit value in bits 22 to 31, so the
                            // shift brings it back to 0 to 1023 before scaling.
                            regToDisplay >>= 22;
                            sliderValue = regToDisplay / 10.23;
                            break;
                        case 2:
                            sliderValue = regToDisplay / 8589934.59;
                            if (dataContext.FrequencyDoublerEnabled)
                            {
                                sliderValue *= 2;
                            }
                            break;
                        case 3:
                            // Phase profiles keep their 14-bit value in bits 18 to 31.
                            regToDisplay >>= 18;
                            sliderValue = regToDisplay / 45.50833333333333;
                            break;
                    }
                    channel.Sliders[i].Val = sliderValue;

                    // Only the first profile slider is used as the sweep target, and only when the
                    // channel is in linear sweep mode.
                    if ((i == 3) && dataContext.Channels[chan].isLinearSweep)
                    {
                        // sweepLimit is the target minus the base value, converted back to
                        // register units. For example, amplitude 70 against 20 gives 50 × 10.23 =
                        // 511.5. It is then divided by RDW and FDW and rounded to estimate how
                        // many steps the sweep takes.
                        var sweepLimit = 0.0;
                        switch (channel.CFRSettings.AFPSelection)
                        {
                            default:
                            case 0:
                                break;
                            case 1:
                                sweepLimit = sliderValue - channel.Sliders[1].Val;
                                sweepLimit *= 10.23;
                                break;
                            case 2:
                                sweepLimit = sliderValue - channel.Sliders[0].Val;
                                if (dataContext.FrequencyDoublerEnabled)
                                {
                                    // Halved before scaling, to undo the doubling applied to both
                                    // slider values on display.
                                    sweepLimit /= 2;
                                }
                                sweepLimit *= 8589934.59;
                                break;
                            case 3:
                                sweepLimit = sliderValue - channel.Sliders[2].Val;
                                sweepLimit *= 45.50833333333333;
                                break;
                        }

                        // Calculate Sweep times based upon update clock rate.
                        channel.SweepUpSteps =
                            (uint)((sweepLimit / dataContext.DDSChannels[chan].Channel_Registers.RDW_Reg) + 0.5);
                        channel.SweepDownSteps =
                            (uint)((sweepLimit / dataContext.DDSChannels[chan].Channel_Registers.FDW_Reg) + 0.5);
                        // At least one step is kept, so GenerateDDSValues never divides by zero
                        // steps.
                        if (channel.SweepUpSteps == 0)
                        {
                            channel.SweepUpSteps = 1;
                        }
                        if (channel.SweepDownSteps == 0)
                        {
                            channel.SweepDownSteps = 1;
                        }
                        // LSRR holds two rates: the low byte goes to slider 18 and the next byte
                        // to slider 19, the reverse of how GenerateDDSValues packs them.
                        channel.Sliders[18].Val =
                            (byte)dataContext.DDSChannels[chan].Channel_Registers.LSRR_Reg;
                        channel.Sliders[19].Val =
                            (byte)(dataContext.DDSChannels[chan].Channel_Registers.LSRR_Reg >> 8);
                    }
                }

            }
            
        }

        /// <summary>
        /// Converts the UI state into the dataContext register words: FR1 and FR2 from the text
        /// boxes, then CFR, the base words, the sweep words and CW1 to CW15 for each channel.
        /// Nothing is sent here; GenerateAndSendDDSRegs calls this before it starts the send
        /// sequence.
        /// </summary>
        private void GenerateDDSValues()
        {
            uint regVal;

            var selecteditem = this.outerTabControl.SelectedIndex;
            // On the Hardware tab, or any tab index other than 0 and 1, the method returns before
            // touching any register, including the channel ones.
            switch(selecteditem)
            {
                default:
                case 2:   // Hardware
                    return;
                case 0:   // Control Registers
                case 1:   // Configuration Profiles
                    // Fill control registers

                    // FR1. Text that is not hex leaves the register as it was.
                    if (uint.TryParse(FR1ActualValuetextBox.Text, NumberStyles.HexNumber, null, out regVal))
                        dataContext.ControlRegisters.FR1_Reg = regVal;

                    // FR2
                    if (uint.TryParse(FR2ActualValuetextBox.Text, NumberStyles.HexNumber, null, out regVal))
                        dataContext.ControlRegisters.FR2_Reg = regVal;

                    break;
            }

            // Go through the channels
            int chan;
            Channel sourceChannel;
            // chan is always the register block being written. sourceChannel and chanChanged can
            // point to another channel when reference output is on.
            for (chan = 0; chan <= 3; chan++)
            {
                sourceChannel = dataContext.Channels[chan];
                // ownChannel stays the loop's own channel, so amplitude and phase always come from
                // it, even when sourceChannel was swapped for a reference channel.
                Channel ownChannel = sourceChannel;
                int chanChanged = chan;

                // Do we want to regenerate channel data for another channel?
                if (dataContext.ReferenceOutputEnabled)
                {
                    // Channel 1 is checked after channel 2, so if both name the same associated
                    // channel, channel 1's settings win.
                    if (chan == dataContext.Channels[2].associatedReferenceChannel)
                    {
                        sourceChannel = dataContext.Channels[2];
                        chanChanged = 2;
                    }
                    if (chan == dataContext.Channels[1].associatedReferenceChannel)
                    {
                        sourceChannel = dataContext.Channels[1];
                        chanChanged = 1;
                    }
                }
                // CFR
                dataContext.DDSChannels[chan].Channel_Registers.CFR_Reg = calculateCFRvalue(chanChanged);

                // Frequencies - Limit frequencies
                int afpsel = 0;

                // Frequency, the CFR and the sweep settings come from the source channel;
                // amplitude and phase below come from ownChannel.
                var frequency = sourceChannel.Sliders[0].Val;// Frequency

                // Clamped to the min and max frequency sliders before scaling, so out-of-range
                // input cannot produce a tuning word beyond those limits.
                if (frequency < dataContext.minfrequencyslider.Val)
                {
                    frequency = dataContext.minfrequencyslider.Val;
                }
                if (frequency > dataContext.maxfrequencyslider.Val)
                {
                    frequency = dataContext.maxfrequencyslider.Val;
                }
                // With the doubler on, the register holds half the output frequency;
                // RestoreDDSValues doubles it back.
                if (dataContext.FrequencyDoublerEnabled)
                {
                    frequency /= 2;
                }
                if (dataContext.Channels[chanChanged].channelSelected)
                {
                    afpsel = dataContext.Channels[chanChanged].CFRSettings.AFPSelection;
                    // Example: 150 with the doubler on becomes 75, and 75 × 8589934.59 =
                    // 644245094.
                    dataContext.DDSChannels[chan].Channel_Registers.CFTW0_Reg =
                                              (uint)(frequency * 8589934.59);             // Frequency channel 0
                    // The scales map 100 to 1023 and 360 to 16383. The masks keep the results
                    // inside the 10-bit and 14-bit fields.
                    dataContext.DDSChannels[chan].Channel_Registers.ACR_Reg =
                                               ((uint)(ownChannel.Sliders[1].Val * 10.23))// Amp
                                               & 1023;                                   // byte &
                    dataContext.DDSChannels[chan].Channel_Registers.CPOW0_Reg =
                                                ((uint)(ownChannel.Sliders[2].Val * 45.50833333333333)) // Phase
                                                 & 16383;                                // & uint
                }
                else
                {
                    // An unselected channel gets zero frequency, amplitude and phase. afpsel also
                    // stays 0, so its sweep steps and profile words come out zero as well.
                    dataContext.DDSChannels[chan].Channel_Registers.CFTW0_Reg = 0;
                    dataContext.DDSChannels[chan].Channel_Registers.ACR_Reg = 0;
                    dataContext.DDSChannels[chan].Channel_Registers.CPOW0_Reg = 0;
                }

                // In linear sweep mode, RDW and FDW are reset first, so a target at or below the
                // base value leaves both at zero.
                if (dataContext.Channels[chanChanged].isLinearSweep)
                {
                    dataContext.DDSChannels[chan].Channel_Registers.RDW_Reg =
                    dataContext.DDSChannels[chan].Channel_Registers.FDW_Reg = 0;
                    var increment = sourceChannel.Sliders[3].Val;// Frequency/Phase/Amp next step
                    // The step counts are raised to at least 1 on the channel object itself, which
                    // avoids a division by zero below.
                    if (sourceChannel.SweepUpSteps == 0)
                    {
                        sourceChannel.SweepUpSteps = 1;
                    }
                    if (sourceChannel.SweepDownSteps == 0 )
                    {
                        sourceChannel.SweepDownSteps = 1;
                    }
                    // afpsel is 0 for an unselected channel, and no case matches it, so no sweep
                    // step is computed.
                    switch (afpsel)
                    {
                        case 1: // Amplitude
                            increment -= sourceChannel.Sliders[1].Val;// Next amplitude - current amplitude
                            if (increment > 0)
                            {
                                increment *= 10.23;
                                // Example: base amplitude 20, target 70 and 10 up-steps give 50 ×
                                // 10.23 / 10 = 51.15, which truncates to 51. The step is capped at
                                // the 10-bit maximum.
                                uint stepIncrement = (uint)(increment / sourceChannel.SweepUpSteps);
                                if (stepIncrement > 1023)
                                {
                                    stepIncrement = 1023;
                                }
                                dataContext.DDSChannels[chan].Channel_Registers.RDW_Reg = stepIncrement;
                                stepIncrement = (uint)(increment / sourceChannel.SweepDownSteps);
                                if (stepIncrement > 1023)
                                {
                                    stepIncrement = 1023;
                                }
                                dataContext.DDSChannels[chan].Channel_Registers.FDW_Reg = stepIncrement;
                            }

                            break;
                        case 2: // frequency
                            if (dataContext.FrequencyDoublerEnabled)
                            {
                                // The target is halved before subtracting, so both sides of the
                                // difference are register-scale values. frequency was already
                                // halved above.
                                increment /= 2;
                            }
                            // frequency is the clamped, possibly halved base value from above, not
                            // the raw slider value.
                            increment -= frequency;// Next frequency - current frequency
                            if (increment > 0)
                            {
                                // Frequency steps have no cap, unlike amplitude at 1023 and phase
                                // at 16383.
                                increment *= 8589934.59;
                                dataContext.DDSChannels[chan].Channel_Registers.RDW_Reg =
                                    (uint)(increment / sourceChannel.SweepUpSteps);
                                dataContext.DDSChannels[chan].Channel_Registers.FDW_Reg =
                                    (uint)(increment / sourceChannel.SweepDownSteps);
                            }
                            break;
                        case 3:// Phase
                            increment -= sourceChannel.Sliders[2].Val;// Next Phase - current Phase
                            if (increment > 0)
                            {
                                increment *= 45.50833333333333;
                                uint stepIncrement = (uint)(increment / sourceChannel.SweepUpSteps);
                                if (stepIncrement > 16383)
                                {
                                    stepIncrement = 16383;
                                }
                                dataContext.DDSChannels[chan].Channel_Registers.RDW_Reg = stepIncrement;
                                stepIncrement = (uint)(increment / sourceChannel.SweepDownSteps);
                                if (stepIncrement > 16383)
                                {
                                    stepIncrement = 16383;
                                }
                                dataContext.DDSChannels[chan].Channel_Registers.FDW_Reg = stepIncrement;
                            }
                            break;
                    }

                    // Packs slider 19 into the high byte and slider 18 into the low byte, each
                    // truncated to a byte first.
                    dataContext.DDSChannels[chan].Channel_Registers.LSRR_Reg =
                            (ushort)((((byte)sourceChannel.Sliders[19].Val << 8) +
                               ((byte)sourceChannel.Sliders[18].Val)));
                }
                else
                {
                    // Outside sweep mode, the sweep words are cleared, and bit 0x1000 is set on
                    // ACR after its value was written. An unselected channel therefore ends up
                    // with ACR = 0x1000.
                    dataContext.DDSChannels[chan].Channel_Registers.RDW_Reg = 0;
                    dataContext.DDSChannels[chan].Channel_Registers.FDW_Reg = 0;
                    dataContext.DDSChannels[chan].Channel_Registers.LSRR_Reg = 0;
                    dataContext.DDSChannels[chan].Channel_Registers.ACR_Reg |= 0x1000; // Disable amplification ramp
                }

                // Profiles
                for (var i = 3; i <= 17; i++)
                {
                    uint registerValue = 0;
                    
                    // A hidden profile slider counts as zero, whatever value it still holds.
                    var displayValue = sourceChannel.Sliders[i].IsVisible ? sourceChannel.Sliders[i].Val : 0;

                    // Get the register and convert the values to binary
                    switch (afpsel)
                    {
                        // Profile type 0 writes zero into every CW word.
                        default:
                        case 0:
                            displayValue = 0;
                            break;
                        case 1:
                            // The 10-bit amplitude code shifted left by 22 exactly fills bits 22
                            // to 31; RestoreDDSValues shifts it back.
                            registerValue = (uint)(displayValue * 10.23);
                            registerValue <<= 22;
                            break;
                        case 2:
                            // Profile frequencies get the same clamping and doubler halving as the
                            // base frequency.
                            if (displayValue < dataContext.minfrequencyslider.Val)
                            {
                                displayValue = dataContext.minfrequencyslider.Val;
                            }
                            if (displayValue > dataContext.maxfrequencyslider.Val)
                            {
                                displayValue = dataContext.maxfrequencyslider.Val;
                            }
                            if (dataContext.FrequencyDoublerEnabled)
                            {
                                displayValue /= 2;
                            }
                            registerValue = (uint)(displayValue * 8589934.59);
                            break;
                        case 3:
                            // The 14-bit phase code shifted left by 18 fills bits 18 to 31.
                            registerValue = (uint)(displayValue * 45.50833333333333);
                            registerValue <<= 18;
                            break;
                    }
                    // Depending on register display it
                    switch (i)
                    {
                        // Slider i goes to CW(i-2), the same pairing that RestoreDDSValues reads
                        // back.
                        case 3:
                            dataContext.DDSChannels[chan].Channel_Registers.CW1_Reg = registerValue;
                            break;
                        case 4:
                            dataContext.DDSChannels[chan].Channel_Registers.CW2_Reg = registerValue;
                            break;
                        case 5:
                            dataContext.DDSChannels[chan].Channel_Registers.CW3_Reg = registerValue;
                            break;
                        case 6:
                            dataContext.DDSChannels[chan].Channel_Registers.CW4_Reg = registerValue;
                            break;
                        case 7:
                            dataContext.DDSChannels[chan].Channel_Registers.CW5_Reg = registerValue;
                            break;
                        case 8:
                            dataContext.DDSChannels[chan].Channel_Registers.CW6_Reg = registerValue;
                            break;
                        case 9:
                            dataContext.DDSChannels[chan].Channel_Registers.CW7_Reg = registerValue;
                            break;
                        case 10:
                            dataContext.DDSChannels[chan].Channel_Registers.CW8_Reg = registerValue;
                            break;
                        case 11:
                            dataContext.DDSChannels[chan].Channel_Registers.CW9_Reg = registerValue;
                            break;
                        case 12:
                            dataContext.DDSChannels[chan].Channel_Registers.CW10_Reg = registerValue;
                            break;
                        case 13:
                            dataContext.DDSChannels[chan].Channel_Registers.CW11_Reg = registerValue;
                            break;
                        case 14:
                            dataContext.DDSChannels[chan].Channel_Registers.CW12_Reg = registerValue;
                            break;
                        case 15:
                            dataContext.DDSChannels[chan].Channel_Registers.CW13_Reg = registerValue;
                            break;
                        case 16:
                            dataContext.DDSChannels[chan].Channel_Registers.CW14_Reg = registerValue;
                            break;
                        case 17:
                            dataContext.DDSChannels[chan].Channel_Registers.CW15_Reg = registerValue;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Always regenerates the register model, even when a send is already under way; only the
        /// start of a new send depends on the state machine being idle.
        /// </summary>
        private void GenerateAndSendDDSRegs(bool storeToFlash)
        {
            GenerateDDSValues();
            // A click during a running send only updates dataContext; that sequence's settings are
            // left as they are.
            if (DDSsendState.Action == stateVariables.ActionEnum.IDLE)
            {
                DDSsendState.channel = 0;
                DDSsendState.map = MapComboBox.SelectedIndex;
                DDSsendState.storeToFlash = storeToFlash;
                // Setting Action last starts the sequence only after channel, map and storeToFlash
                // are in place. The sequence begins at the ResetFPGA step.
                DDSsendState.Action = stateVariables.ActionEnum.ResetFPGA;
            }
        }

        /// <summary>
        /// Sends the generated registers without the store flag.
        /// </summary>
        private void SendDDSControlRegsButton_Click(object sender, RoutedEventArgs e)
        {
            GenerateAndSendDDSRegs(false);
        }

        /// <summary>
        /// Same as the send button, but with the store flag set; SendDdsCtrl and SendDdsChan then
        /// use command 0 instead of 32.
        /// </summary>
        private void StoreDDSControlRegsButton_Click(object sender, RoutedEventArgs e)
        {
           GenerateAndSendDDSRegs(true);
        }

        /// <summary>
        /// Starts a full read at the control registers, resetting both channel and map to 0.
        /// Nothing happens while a read is running.
        /// </summary>
        private void DDSReadButton_Click(object sender, RoutedEventArgs e)
        {
            if (DDSreadState.Action == stateVariables.ActionEnum.IDLE)
            {
                DDSreadState.channel = 0;
                DDSreadState.map = 0;
                DDSreadState.Action = stateVariables.ActionEnum.CtrlRegs;
            }
        }

        /// <summary>
        /// Rebuilds the controls from the register words already held in dataContext; no device
        /// read takes place here.
        /// </summary>
        private void RecalculateDDSControlRegsButton_Click(object sender, RoutedEventArgs e)
        {
            RestoreDDSValues();
        }
    }  

}
