/*
 * Handles the main window's I/O-port checkboxes, board command buttons and tab selection, and
 * validates and checksums firmware image files. The port checkbox and button handlers fill bytes
 * of the shared iHHSOutputReport buffer and then set WRITE_IO_REPORT, so the bytes are complete
 * before the flag is raised. The tab handlers show or hide buttons, port-bit checkboxes and the
 * per-channel tabs based on which tab is selected and which devices dataContext reports as
 * detected, and they bold the header of the selected tab. The image-file methods work on
 * fileStream[bank] and FileSize[bank], skip the first IMAGE_OFFSET0 bytes, and sum the rest as
 * little-endian 16-bit words read through iHHSImageOutputReport.
 */
using System;
using System.Linq;
using System.Text;
using System.Timers;
using System.IO;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using DDSDeclarations;

namespace iHHSApplication
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Each DIO0–DIO7 checkbox pair passes its DDS bit constant to PortEcheckBox_Changed; the
        /// Checked and Unchecked handlers of a pair differ only in the bool they pass.
        /// </summary>
        private void DIO0checkBox_Unchecked(object sender, RoutedEventArgs e)
        {
            PortEcheckBox_Changed(false, DDS.DIO0);
        }

        private void DIO0checkBox_Checked(object sender, RoutedEventArgs e)
        {
            PortEcheckBox_Changed(true, DDS.DIO0);
        }
        private void DIO1checkBox_Unchecked(object sender, RoutedEventArgs e)
        {
            PortEcheckBox_Changed(false, DDS.DIO1);
        }

        private void DIO1checkBox_Checked(object sender, RoutedEventArgs e)
        {
            PortEcheckBox_Changed(true, DDS.DIO1);
        }
        private void DIO2checkBox_Unchecked(object sender, RoutedEventArgs e)
        {
            PortEcheckBox_Changed(false, DDS.DIO2);
        }

        private void DIO2checkBox_Checked(object sender, RoutedEventArgs e)
        {
            PortEcheckBox_Changed(true, DDS.DIO2);
        }
        private void DIO3checkBox_Unchecked(object sender, RoutedEventArgs e)
        {
            PortEcheckBox_Changed(false, DDS.DIO3);
        }

        private void DIO3checkBox_Checked(object sender, RoutedEventArgs e)
        {
            PortEcheckBox_Changed(true, DDS.DIO3);
        }
        private void DIO4checkBox_Unchecked(object sender, RoutedEventArgs e)
        {
            PortEcheckBox_Changed(false, DDS.DIO4);
        }

        private void DIO4checkBox_Checked(object sender, RoutedEventArgs e)
        {
            PortEcheckBox_Changed(true, DDS.DIO4);
        }
        private void DIO5checkBox_Unchecked(object sender, RoutedEventArgs e)
        {
            PortEcheckBox_Changed(false, DDS.DIO5);
        }

        private void DIO5checkBox_Checked(object sender, RoutedEventArgs e)
        {
            PortEcheckBox_Changed(true, DDS.DIO5);
        }
        private void DIO6checkBox_Unchecked(object sender, RoutedEventArgs e)
        {
            PortEcheckBox_Changed(false, DDS.DIO6);
        }

        private void DIO6checkBox_Checked(object sender, RoutedEventArgs e)
        {
            PortEcheckBox_Changed(true, DDS.DIO6);
        }
        private void DIO7checkBox_Unchecked(object sender, RoutedEventArgs e)
        {
            PortEcheckBox_Changed(false, DDS.DIO7);
        }

        private void DIO7checkBox_Checked(object sender, RoutedEventArgs e)
        {
            PortEcheckBox_Changed(true, DDS.DIO7);
        }

        /// <summary>
        /// Byte 0 is set to 1 and byte 1 carries the command code 0xA4; byte 2 is not written, so
        /// it keeps whatever the previous report left there.
        /// </summary>
        private void ReadPortFButton_Click(object sender, RoutedEventArgs e)
        {
            // Reading from the On-Board I/O is only use with the iHHS300-1 that has a PCF8574.
            iHHSOutputReport[0] = 1;
            iHHSOutputReport[1] = 0xA4;
            iHHSOutputReport[3] = 2;
            iHHSOutputReport[4] = 0x00;
            iHHSOutputReport[5] = 0x00;
            iHHSOutputReport[6] = 0x00;
            // The flag is set only after every byte of the report has been written.
            WRITE_IO_REPORT = true;
        }

        /// <summary>
        /// Builds the 0x24 report for one Port F bit, but only when an iHHS device is detected;
        /// otherwise the click changes nothing and no report is queued.
        /// </summary>
        private void PortFcheckBox_Changed(bool isChecked, UInt16 bitMask)
        {
            if (dataContext.iHHSDeviceDetected)
            {
                iHHSOutputReport[0] = 1;
                iHHSOutputReport[1] = 0x24;
                iHHSOutputReport[3] = 2;
                iHHSOutputReport[4] = 0x00;
                // The 16-bit mask is split little-endian across bytes 5 and 6: for example, a mask
                // of 0x0104 gives byte 5 = 0x04 and byte 6 = 0x01.
                iHHSOutputReport[5] = (byte)bitMask;
                iHHSOutputReport[6] = (byte)(bitMask >> 8);

                // Bytes 7–8 repeat the mask when the box is checked and are zero when it is
                // unchecked. With the 0x0104 example, checking sends 0x04, 0x01 and unchecking
                // sends 0x00, 0x00.
                if (isChecked)
                {
                    iHHSOutputReport[7] = (byte)bitMask;
                    iHHSOutputReport[8] = (byte)(bitMask >> 8);
                }
                else
                {
                    iHHSOutputReport[7] = 0x00;
                    iHHSOutputReport[8] = 0x00;
                }
                WRITE_IO_REPORT = true;
            }
        }

        /// <summary>
        /// Each Port F checkbox pair (GBias, EXT_EN, MdMx0–1, ACR4–7) forwards its DDS constant to
        /// PortFcheckBox_Changed, which does nothing unless an iHHS device is detected.
        /// </summary>
        private void iHHSGBiascheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            PortFcheckBox_Changed(false, DDS.GBIAS_iHHS);
        }

        private void iHHSGBiascheckBox_Checked(object sender, RoutedEventArgs e)
        {
            PortFcheckBox_Changed(true, DDS.GBIAS_iHHS);
        }

        private void ExtEncheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            PortFcheckBox_Changed(false, DDS.EXT_EN);
        }

        private void ExtEncheckBox_Checked(object sender, RoutedEventArgs e)
        {
            PortFcheckBox_Changed(true, DDS.EXT_EN);
        }

        private void MdMx0checkBox_Unchecked(object sender, RoutedEventArgs e)
        {
            PortFcheckBox_Changed(false, DDS.MdMx0);
        }

        private void MdMx0checkBox_Checked(object sender, RoutedEventArgs e)
        {
            PortFcheckBox_Changed(true, DDS.MdMx0);
        }
        private void MdMx1checkBox_Unchecked(object sender, RoutedEventArgs e)
        {
            PortFcheckBox_Changed(false, DDS.MdMx1);
        }

        private void MdMx1checkBox_Checked(object sender, RoutedEventArgs e)
        {
            PortFcheckBox_Changed(true, DDS.MdMx1);
        }

        private void ACR4checkBox_Unchecked(object sender, RoutedEventArgs e)
        {
            PortFcheckBox_Changed(false, DDS.ACR4);
        }

        private void ACR4checkBox_Checked(object sender, RoutedEventArgs e)
        {
            PortFcheckBox_Changed(true, DDS.ACR4);
        }

        private void ACR5checkBox_Unchecked(object sender, RoutedEventArgs e)
        {
            PortFcheckBox_Changed(false, DDS.ACR5);
        }

        private void ACR5checkBox_Checked(object sender, RoutedEventArgs e)
        {
            PortFcheckBox_Changed(true, DDS.ACR5);
        }

        private void ACR6checkBox_Unchecked(object sender, RoutedEventArgs e)
        {
            PortFcheckBox_Changed(false, DDS.ACR6);
        }

        private void ACR6checkBox_Checked(object sender, RoutedEventArgs e)
        {
            PortFcheckBox_Changed(true, DDS.ACR6);
        }

        private void ACR7checkBox_Unchecked(object sender, RoutedEventArgs e)
        {
            PortFcheckBox_Changed(false, DDS.ACR7);
        }

        private void ACR7checkBox_Checked(object sender, RoutedEventArgs e)
        {
            PortFcheckBox_Changed(true, DDS.ACR7);
        }

        /// <summary>
        /// Builds the same report, byte for byte, as ReadADCButton_Click: command 0xA3 with 32 in
        /// byte 3. The two buttons differ only in the board named in their comments.
        /// </summary>
        private void ReadiHHSADCButton_Click(object sender, RoutedEventArgs e)
        {
            // Reading from the A/D Converter(s) is only use with the iHHS300-1 that has an ADS1118. 
            iHHSOutputReport[0] = 1;
            iHHSOutputReport[1] = 0xA3;
            iHHSOutputReport[3] = 32;
            iHHSOutputReport[4] = 0x00;
            iHHSOutputReport[5] = 0x00;
            iHHSOutputReport[6] = 0x00;
            WRITE_IO_REPORT = true;
        }

        private void ReadADCButton_Click(object sender, RoutedEventArgs e)
        {
            // Reading from the A/D Converter(s) is only use with the iHHS300-2 that has a MAX 11131. 
            iHHSOutputReport[0] = 1;
            iHHSOutputReport[1] = 0xA3;
            iHHSOutputReport[3] = 32;
            iHHSOutputReport[4] = 0x00;
            iHHSOutputReport[5] = 0x00;
            iHHSOutputReport[6] = 0x00;
            WRITE_IO_REPORT = true;
        }

        /// <summary>
        /// Command 0x43 is sent with bytes 3–6 all zero. The button sends it at once, with no
        /// device-detected check and no confirmation step.
        /// </summary>
        private void EraseFlashButton_Click(object sender, RoutedEventArgs e)
        {
            iHHSOutputReport[0] = 1;
            iHHSOutputReport[1] = 0x43;
            iHHSOutputReport[3] = 0x00;
            iHHSOutputReport[4] = 0x00;
            iHHSOutputReport[5] = 0x00;
            iHHSOutputReport[6] = 0x00;
            WRITE_IO_REPORT = true;
        }

        //When an item in the outerTabControl changes try to set the visibility of the SaveToFile button stuff and GBiasControl and PortEBits.
        private void outerTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged is a routed event that bubbles, so it can arrive here from nested
            // selectors. The cast leaves tabClicked null for sources that are not a TabControl,
            // such as a ComboBox, and those are ignored.
            TabControl tabClicked = e.OriginalSource as TabControl;

            if (tabClicked != null)
            {
                // Index 1 is the only tab that shows the save/load buttons and the port-bit group.
                // The null checks let this run while those named elements are not yet set.
                if (tabClicked.SelectedIndex == 1)                  //decide to or not to display these things on this tab.
                {
                    if (SaveToFileButton != null)
                    {
                        SaveToFileButton.Visibility = System.Windows.Visibility.Visible;
                    }
                    if (LoadFromFileButton != null)
                    {
                        LoadFromFileButton.Visibility = System.Windows.Visibility.Visible;
                    }
                    if (GBiasControl != null)
                    {
                        if (dataContext.iSADeviceDetected)              //Decide if to display GBiasControl for iSA FM device.                    
                        {
                            GBiasControl.Visibility = System.Windows.Visibility.Visible;
                        }
                        else
                        {
                            GBiasControl.Visibility = System.Windows.Visibility.Hidden;
                        }
                    }
                    if (PortEBits != null)
                    {
                        // Showing PortEBits also calls iHHSRequestStatus, so every switch to this
                        // tab with a device attached asks the device for fresh status.
                        if (dataContext.myUsbDeviceDetected)
                        {
                            PortEBits.Visibility = System.Windows.Visibility.Visible;
                            iHHSRequestStatus();            //Get the current status from the device(s).
                        }
                        else
                        {
                            PortEBits.Visibility = System.Windows.Visibility.Hidden;
                        }
                        // With an iHHS device, bits 0 and 3 are always shown. Otherwise they are
                        // hidden only when ModLevelSelection is 0, and synthesizer index 13 shows
                        // them again even in that case.
                        if (dataContext.iHHSDeviceDetected)             //Decide if to display the PortEBits checkBox iHHS device names.
                        {
                            PortEBit0checkBox.Visibility = System.Windows.Visibility.Visible;
                            PortEBit3checkBox.Visibility = System.Windows.Visibility.Visible;
                        }
                        else
                        {
                            switch (dataContext.FR1.ModLevelSelection)
                            {
                                case 0:
                                    {
                                        PortEBit0checkBox.Visibility = System.Windows.Visibility.Hidden;
                                        PortEBit3checkBox.Visibility = System.Windows.Visibility.Hidden;
                                        break;
                                    }
                                case 1:
                                case 2:
                                case 3:
                                default:
                                    {
                                        PortEBit0checkBox.Visibility = System.Windows.Visibility.Visible;
                                        PortEBit3checkBox.Visibility = System.Windows.Visibility.Visible;
                                        break;
                                    }

                            }
                            if (SynthesizerComboBox.SelectedIndex == 13)
                            {
                                PortEBit0checkBox.Visibility = System.Windows.Visibility.Visible;
                                PortEBit3checkBox.Visibility = System.Windows.Visibility.Visible;
                            }
                        }
                    }
                    // Re-applies each channel's channelSelected state, because the channel tabs
                    // may have been toggled while this tab was not shown.
                    for (int chan = 0; chan < 4; chan++)            //Show/Hide the Channel tabs 0-3.
                    {
                        ShowChannelTab(chan, dataContext.Channels[chan].channelSelected);
                    }
                }
                else
                {
                    // On any tab other than index 1, all four controls are hidden, whatever
                    // devices are detected.
                    if (SaveToFileButton != null)
                    {
                        SaveToFileButton.Visibility = System.Windows.Visibility.Hidden;
                    }
                    if (LoadFromFileButton != null)
                    {
                        LoadFromFileButton.Visibility = System.Windows.Visibility.Hidden;
                    }
                    if (PortEBits != null)
                    {
                        PortEBits.Visibility = System.Windows.Visibility.Hidden;
                    }
                    if (GBiasControl != null)
                    {
                        GBiasControl.Visibility = System.Windows.Visibility.Hidden;
                    }
                }

                // Tab index 2 hides Store and Write. On every other tab Write is shown, while
                // StoreButton is only made visible when an iSA device is detected and is never
                // hidden in that branch.
                if (tabClicked.SelectedIndex == 2)                  //decide to or not to display these things on this tab.
                {
                    if (StoreButton != null)
                    {
                        StoreButton.Visibility = System.Windows.Visibility.Hidden;
                    }
                    if (WriteButton != null)
                    {
                        WriteButton.Visibility = System.Windows.Visibility.Hidden;
                    }
                }
                else
                {
                    if (StoreButton != null)
                    {
                        if (dataContext.iSADeviceDetected)              //Decide if to display StoreButton for iSA FM device.                    
                        {
                            StoreButton.Visibility = System.Windows.Visibility.Visible;
                        }
                    }
                    if (WriteButton != null)
                    {
                        WriteButton.Visibility = System.Windows.Visibility.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// Bolds the header of the selected DDS channel tab and resets the others to normal weight.
        /// </summary>
        private void ShowDDSChannelTabFontWeights()
        {
            if (DDSChannelTabControl != null)
            {
                if (DDSChannelTabControl.HasItems)
                {
                    for (int i = 0; i < (DDSChannelTabControl.Items.Count); i++)
                    {
                        // ... find the tab item by its index
                        var item = DDSChannelTabControl.ItemContainerGenerator.ContainerFromIndex(i) as TabItem;
                        // ContainerFromIndex yields null for items whose TabItem container has not
                        // been generated yet, so those items are skipped rather than throwing.
                        if (item != null)
                        {
                            // ... and change its font weight:
                            if (DDSChannelTabControl.SelectedIndex == i)
                            {
                                item.FontWeight = FontWeights.Bold;
                            }
                            else
                            {
                                item.FontWeight = FontWeights.Normal;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resets every header to Normal and then bolds the one at SelectedIndex, so exactly one
        /// generated header is bold after a change.
        /// </summary>
        private void DDSChannelTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            TabControl tabClicked = e.OriginalSource as TabControl;

            if (tabClicked != null)
            {
                {
                    for (int i = 0; i < (tabClicked.Items.Count); i++)
                    {
                        var item1 = tabClicked.ItemContainerGenerator.ContainerFromIndex(i) as TabItem;
                        if (item1 != null)
                        {
                            // ... and change its font weight:
                            item1.FontWeight = FontWeights.Normal;
                        }
                    }
                    var item = tabClicked.ItemContainerGenerator.ContainerFromIndex(tabClicked.SelectedIndex) as TabItem;
                    if (item != null)
                    {
                        // ... and change its font weight:
                        item.FontWeight = FontWeights.Bold;
                    }
                }
            }
            // Marking the event handled keeps this inner SelectionChanged from bubbling on to
            // ancestor handlers such as outerTabControl_SelectionChanged, which would otherwise
            // read this control's SelectedIndex.
            e.Handled = true;
        }

        private void ChannelTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            TabControl tabClicked = e.OriginalSource as TabControl;

            if (tabClicked != null)
            {
                {
                    for (int i = 0; i < (tabClicked.Items.Count); i++)
                    {
                        var item1 = tabClicked.ItemContainerGenerator.ContainerFromIndex(i) as TabItem;
                        if (item1 != null)
                        {
                            // ... and change its font weight:
                            item1.FontWeight = FontWeights.Normal;
                        }
                    }
                    var item = tabClicked.ItemContainerGenerator.ContainerFromIndex(tabClicked.SelectedIndex) as TabItem;
                    if (item != null)
                    {
                        // ... and change its font weight:
                        item.FontWeight = FontWeights.Bold;
                    }
                    // Clearing processSliderDataChanged here happens on every channel tab change,
                    // after the header weights are updated.
                    processSliderDataChanged = false;
                }
            }
            // Handled for the same reason as in DDSChannelTabControl_SelectionChanged: ancestor
            // SelectionChanged handlers must not see this inner tab change.
            e.Handled = true;
        }

        /// <summary>
        /// Shows or collapses the tab for one channel (0–3), keeps the selection on a visible tab,
        /// and then recomputes the header font weights. It does nothing until ChannelTabControl
        /// exists and has items.
        /// </summary>
        private void ShowChannelTab(int channel, bool showIt)
        {
            if (ChannelTabControl != null)          // Front panel data has loaded.
            {
                if (ChannelTabControl.HasItems)
                {
                    if (ChannelTabControl.Items.Count >= channel)
                    {
                        var item = ChannelTabControl.ItemContainerGenerator.ContainerFromIndex(channel) as TabItem;
                        if (item != null)
                        {
                            if (showIt)
                            {
                                item.Visibility = System.Windows.Visibility.Visible;
                                // When the whole control was collapsed because no channel was
                                // visible, showing a channel makes the control visible again and
                                // selects that channel's tab.
                                if (ChannelTabControl.Visibility != System.Windows.Visibility.Visible)
                                {
                                    ChannelTabControl.Visibility = System.Windows.Visibility.Visible;
                                    ChannelTabControl.SelectedIndex = channel;
                                }
                            }
                            else
                            {
                                // Collapsing a channel resets its AFPSelection to 0 and
                                // re-evaluates the ACR slider enable state. Ch*checkBox_Unchecked
                                // relies on this reset happening before it calls
                                // GenerateAndSendDDSRegs.
                                item.Visibility = System.Windows.Visibility.Collapsed;

                                dataContext.Channels[channel].CFRSettings.AFPSelection = 0;
                                CheckSetACRSliderEnable();

                                // The selection moves only when the tab being hidden is the
                                // selected one. It goes to the lowest-index tab that is still
                                // visible.
                                if (ChannelTabControl.SelectedIndex == channel)
                                {
                                    int i = 0;
                                    for (i = 0; i < (ChannelTabControl.Items.Count); i++)
                                    {
                                        item = ChannelTabControl.ItemContainerGenerator.ContainerFromIndex(i) as TabItem;
                                        if (item.Visibility == System.Windows.Visibility.Visible)
                                        {
                                            ChannelTabControl.SelectedIndex = i;
                                            break;
                                        }
                                    }
                                    // The loop breaks with i below Count when it finds a visible
                                    // tab. If i reaches Count, no tab is visible, so the whole
                                    // control is collapsed.
                                    if (i >= ChannelTabControl.Items.Count)
                                    {
                                        ChannelTabControl.Visibility = System.Windows.Visibility.Collapsed;
                                    }
                                }
                            }
                        }
                    }
                    // Runs on every call, whether or not the selection changed, so the header
                    // weights always match SelectedIndex.
                    for (int i = 0; i < (ChannelTabControl.Items.Count); i++)        // setting the font weight for the tab titles.
                    {
                        // ... find the tab item by its index
                        var item = ChannelTabControl.ItemContainerGenerator.ContainerFromIndex(i) as TabItem;
                        if (item != null)
                        {
                            // ... and change its font weight:
                            if (ChannelTabControl.SelectedIndex == i)
                            {
                                item.FontWeight = FontWeights.Bold;
                            }
                            else
                            {
                                item.FontWeight = FontWeights.Normal;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checking a channel only shows its tab, while unchecking also regenerates the DDS
        /// registers, after ShowChannelTab has reset that channel's AFPSelection.
        /// </summary>
        private void Ch0checkBox_Checked(object sender, RoutedEventArgs e)
        {
            ShowChannelTab(0, true);
        }

        private void Ch0checkBox_Unchecked(object sender, RoutedEventArgs e)
        {
            ShowChannelTab(0, false);
            GenerateAndSendDDSRegs(false);
        }

        private void Ch1checkBox_Checked(object sender, RoutedEventArgs e)
        {
            ShowChannelTab(1, true);
        }

        private void Ch1checkBox_Unchecked(object sender, RoutedEventArgs e)
        {
            ShowChannelTab(1, false);
            GenerateAndSendDDSRegs(false);
        }
        private void Ch2checkBox_Checked(object sender, RoutedEventArgs e)
        {
            ShowChannelTab(2, true);
        }

        private void Ch2checkBox_Unchecked(object sender, RoutedEventArgs e)
        {
            ShowChannelTab(2, false);
            GenerateAndSendDDSRegs(false);
        }
        private void Ch3checkBox_Checked(object sender, RoutedEventArgs e)
        {
            ShowChannelTab(3, true);
        }

        private void Ch3checkBox_Unchecked(object sender, RoutedEventArgs e)
        {
            ShowChannelTab(3, false);
            GenerateAndSendDDSRegs(false);
        }

        /// <summary>
        /// The TabItem containers exist once the control has loaded, so each channel's saved
        /// channelSelected state is applied here.
        /// </summary>
        private void ChannelTabControl_Loaded(object sender, RoutedEventArgs e)
        {
            for (int chan = 0; chan < 4; chan++)            //Show/Hide the Channel tabs 0-3.
            {
                ShowChannelTab(chan, dataContext.Channels[chan].channelSelected);
            }
        }
        /// <summary>
        /// Font weights are set once on load because no SelectionChanged has run yet to bold the
        /// initial tab.
        /// </summary>
        private void DDSChannelTabControl_Loaded(object sender, RoutedEventArgs e)
        {
            ShowDDSChannelTabFontWeights();
        }
        //==============================================================================================================
        //Save to File real time information
        //
        //Verify that the file will fit into one of the flash banks. (checking that the file size is greater than 4096 to avoid dividebyzero error later and size will fit into UInt32)
        //Verify the file contents are for this device.
        private bool CheckImageFile(UInt16 bank)
        {
            try
            {
                // Only banks 0, 1 and 2 are accepted; any larger bank number returns false without
                // touching a stream.
                if (bank <= 2)
                {
                    if (!fileStream[bank].SafeFileHandle.IsInvalid)
                    {
                        // FileSize[bank] must be larger than IMAGE_OFFSET0, so the image has at
                        // least one byte past the header area.
                        if ((FileSize[bank] <= UInt32.MaxValue) && (FileSize[bank] > IMAGE_OFFSET0))
                        {
                            // Disposing a BinaryReader also closes its underlying stream, so a
                            // failed header read leaves fileStream[bank] closed. On success the
                            // reader is left open and the stream is positioned 10 bytes further
                            // on.
                            BinaryReader checkFile = new BinaryReader(fileStream[bank]);
                            try
                            {
                                // The first 8 bytes must read as the ASCII text iHHS_IMG, and the
                                // second of the next 2 bytes must equal 1.
                                Byte[] fileType = checkFile.ReadBytes(8);
                                string headerOk = System.Text.Encoding.ASCII.GetString(fileType);
                                Byte[] firmwareType = checkFile.ReadBytes(2);

                                // A file shorter than 10 bytes makes firmwareType too short, so
                                // indexing [1] throws, the inner catch runs, and the method
                                // returns false.
                                if ((headerOk == "iHHS_IMG") && (firmwareType[1] == 1))
                                {
                                    return true;
                                }
                            }
                            catch
                            {
                                checkFile.Dispose();
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Any other exception is logged to the console, the bank's stream is closed, and
                // the method returns false.
                System.Console.WriteLine("{0} Exception caught.", ex);
                fileStream[bank].Close();
            }
            return false;
        }
        /// <summary>
        /// Seeks to the start of a DMA block within the image, skipping the IMAGE_OFFSET0 header,
        /// and returns the new position.
        /// </summary>
        private Int64 PositionToDMABlock(int bank, int DMABlockNumber)
        {
            Int64 DMABlockByteSize = iHHSIMAGE_BUFFER_LENGTH;
            // The product is computed in Int64 because DMABlockByteSize is Int64, so large block
            // numbers do not overflow Int32. Block n starts at IMAGE_OFFSET0 + n ×
            // iHHSIMAGE_BUFFER_LENGTH.
            Int64 DMABlockByteLocationInFile = (DMABlockByteSize * DMABlockNumber);
            fileStream[bank].Position = IMAGE_OFFSET0 + DMABlockByteLocationInFile;
            return fileStream[bank].Position;
        }

        /// <summary>
        /// Returns the 16-bit word sum of a single DMA block, read through iHHSImageOutputReport.
        /// If the handle is invalid or an exception occurs, it returns whatever sum it had reached,
        /// which may be 0.
        /// </summary>
        private UInt16 CalculateFileDMABlockCheckSum(int bank, int DMABlockNumber)
        {
            Int64 DMABlockByteSize = iHHSIMAGE_BUFFER_LENGTH;
            Int64 DMABlockByteLocationInFile = (DMABlockByteSize * DMABlockNumber);

            UInt16 calculatedFileChecksum = 0;
            try
            {
                if (!fileStream[bank].SafeFileHandle.IsInvalid)
                {
                    Int32 numberOfBytesRead = 0;

                    fileStream[bank].Position = IMAGE_OFFSET0 + DMABlockByteLocationInFile;

                    // The count is what remains of the image after the block start, clamped to
                    // 0..DMABlockByteSize. For a block past the end of the file, it is 0 and the
                    // returned sum is 0.
                    Int64 TotalNumberOfBytesToMove = FileSize[bank] - IMAGE_OFFSET0;
                    TotalNumberOfBytesToMove = TotalNumberOfBytesToMove - DMABlockByteLocationInFile;
                    if (TotalNumberOfBytesToMove < 0)
                    {
                        TotalNumberOfBytesToMove = 0;
                    }
                    else if (TotalNumberOfBytesToMove > DMABlockByteSize)
                    {
                        TotalNumberOfBytesToMove = DMABlockByteSize;
                    }

                    // Allocates the shared report buffer on first use, with the report ID at index
                    // 0. The file data is then read from index 1, so the ID byte is never
                    // overwritten.
                    if (iHHSImageOutputReport == null)
                    {
                        iHHSImageOutputReport = new byte[OutputReportByteLength[0]];
                        iHHSImageOutputReport[0] = iHHSImageReportID;
                    }
                    while (TotalNumberOfBytesToMove > 0)
                    {
                        // Each read asks for a full buffer of Length−1 bytes, not just the bytes
                        // left in the block. The buffer is shared, so afterwards it holds file
                        // data rather than whatever report was in it before.
                        numberOfBytesRead = fileStream[bank].Read(iHHSImageOutputReport, 1, iHHSImageOutputReport.Length - 1);

                        if (numberOfBytesRead >= 0)
                        {
                            // Zeroing the tail after a short read means an odd byte count pairs
                            // its last byte with a 0 MSB. For example, the bytes 34 12 01 sum as
                            // 0x1234 + 0x0001 = 0x1235.
                            int clearRemainingGarbage = (iHHSImageOutputReport.Length - 1) - numberOfBytesRead;
                            if (clearRemainingGarbage > 0)
                            {
                                Array.Clear(iHHSImageOutputReport, 1 + numberOfBytesRead, clearRemainingGarbage);
                            }

                            //Calculate file CheckSum
                            for (int fileDataPosition = 1; fileDataPosition <= numberOfBytesRead; fileDataPosition = fileDataPosition + 2)
                            {
                                UInt16 StoreLsb = iHHSImageOutputReport[fileDataPosition];
                                UInt16 StoreMsb = iHHSImageOutputReport[fileDataPosition + 1];
                                UInt16 checkSumTempUInt16 = (UInt16)((StoreMsb << 8) + StoreLsb);
                                // The cast to UInt16 makes the sum wrap modulo 65536: for example,
                                // 0xFFFF + 0x0002 gives 0x0001.
                                calculatedFileChecksum = (UInt16)(calculatedFileChecksum + checkSumTempUInt16);
                            }
                        }

                        // The loop ends once the bytes read cover the block length. A read that
                        // returns 0 does not reduce the count.
                        TotalNumberOfBytesToMove -= numberOfBytesRead;
                    }
                }
            }
            catch (System.Exception)
            {
                // On failure the bank's stream is closed, so later calls see an invalid handle and
                // return 0.
                fileStream[bank].Close();
            }
            return calculatedFileChecksum;
        }

        /// <summary>
        /// Sums the whole image after IMAGE_OFFSET0 into calculatedFileChecksum[bank], using the
        /// same word rule as CalculateFileDMABlockCheckSum. It returns true when the loop finishes
        /// and false if the handle is invalid or an exception occurs.
        /// </summary>
        private bool CalculateFileCheckSum(UInt16 bank)
        {
            // The shared progress counter and this bank's sum are reset first, so a repeated call
            // starts from zero instead of adding to a previous result.
            usbBytesMoved = 0;
            calculatedFileChecksum[bank] = 0;
            try
            {
                if (!fileStream[bank].SafeFileHandle.IsInvalid)
                {
                    Int32 numberOfBytesRead = 0;
                    fileStream[bank].Position = IMAGE_OFFSET0;
                    // BytesToDMA and TotalNumberOfBytesToMove are shared fields, not locals; after
                    // a full pass BytesToDMA is 0 and usbBytesMoved equals the image length.
                    BytesToDMA = TotalNumberOfBytesToMove = FileSize[bank] - IMAGE_OFFSET0;
                    if (iHHSImageOutputReport == null)
                    {
                        iHHSImageOutputReport = new byte[OutputReportByteLength[0]];
                        iHHSImageOutputReport[0] = iHHSImageReportID;
                    }
                    // Reading runs from IMAGE_OFFSET0 to the end of the file, so the stream is
                    // left positioned at the end. Callers must seek again, for example with
                    // PositionToDMABlock, before sending data.
                    while (BytesToDMA > 0)
                    {
                        numberOfBytesRead = fileStream[bank].Read(iHHSImageOutputReport, 1, iHHSImageOutputReport.Length - 1);
                        if (numberOfBytesRead >= 0)
                        {
                            int clearRemainingGarbage = (iHHSImageOutputReport.Length - 1) - numberOfBytesRead;
                            if (clearRemainingGarbage > 0)
                            {
                                Array.Clear(iHHSImageOutputReport, 1 + numberOfBytesRead, clearRemainingGarbage);
                            }
                            //Calculate file CheckSum
                            for (int fileDataPosition = 1; fileDataPosition <= numberOfBytesRead; fileDataPosition = fileDataPosition + 2)
                            {
                                UInt16 StoreLsb = iHHSImageOutputReport[fileDataPosition];
                                UInt16 StoreMsb = iHHSImageOutputReport[fileDataPosition + 1];
                                UInt16 checkSumTempUInt16 = (UInt16)((StoreMsb << 8) + StoreLsb);
                                calculatedFileChecksum[bank] = (UInt16)(calculatedFileChecksum[bank] + checkSumTempUInt16);
                            }
                        }
                        TotalNumberOfBytesToMove -= numberOfBytesRead;
                        BytesToDMA -= numberOfBytesRead;
                        usbBytesMoved += numberOfBytesRead;
                    }
                    return true;
                }
            }
            catch (System.Exception)
            {
                // Closing the stream on error makes later checks of fileStream[bank] see an
                // invalid handle.
                fileStream[bank].Close();
            }
            return false;
        }
    }
}
