/* MainWindow.ChannelDifference.cs
 * 	This is used as a mediator between the user interface in the xaml file MainWindow.xaml
 * 	and the complex data structures in the file ProfileList.cs.
 */

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace iHHSApplication
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Runs when any channel's master selection changes. It finds which of the four channels
        /// raised the event, then updates that channel's differential-frequency state and its
        /// frequency slider limits. Last, it re-marks every channel that others follow. In the
        /// master lists, indexes 0 to 3 mean "follow that channel", 4 means independent, and 5 is
        /// the mark this code puts on a channel that at least one other channel follows.
        /// </summary>
        private void ChannelDiffMasterComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            // The event may come from any of the four master boxes, so the source is matched
            // against each of them below rather than trusting sender.
            ComboBox c = e.Source as ComboBox;

            // A value of -1 means no matching box has been found yet; it stays -1 if the source is
            // none of the four master boxes.
            int channel = -1;

            // Each guard returns early, so a selection change that arrives before every combo box
            // and the data context exist does nothing instead of throwing.
            if(Channel0DiffMasterComboBox == null) {
                return;
            }

            if(Channel1DiffMasterComboBox == null) {
                return;
            }

            if(Channel2DiffMasterComboBox == null) {
                return;
            }

            if(Channel3DiffMasterComboBox == null) {
                return;
            }

            if(Channel0DiffRangeComboBox == null) {
                return;
            }

            if(Channel1DiffRangeComboBox == null) {
                return;
            }

            if(Channel2DiffRangeComboBox == null) {
                return;
            }

            if(Channel3DiffRangeComboBox == null) {
                return;
            }

            if(dataContext == null) {
                return;
            }

            // These hold the loop's last pair, and the loop breaks on a match. So after a match,
            // rangeComboBox is the offset-range box of the same channel that changed, and the
            // default case below relies on that.
            ComboBox masterComboBox = null;
            ComboBox rangeComboBox = null;
            for(int i = 0;i < 4;i++) {
                switch(i) {
                    case 0:
                        masterComboBox = Channel0DiffMasterComboBox;
                        rangeComboBox = Channel0DiffRangeComboBox;
                        break;
                    case 1:
                        masterComboBox = Channel1DiffMasterComboBox;
                        rangeComboBox = Channel1DiffRangeComboBox;
                        break;
                    case 2:
                        masterComboBox = Channel2DiffMasterComboBox;
                        rangeComboBox = Channel2DiffRangeComboBox;
                        break;
                    case 3:
                        masterComboBox = Channel3DiffMasterComboBox;
                        rangeComboBox = Channel3DiffRangeComboBox;
                        break;
                }

                // A match is tested only against the master box of each pair. A range box that
                // raised this handler leaves channel at -1.
                if(c == masterComboBox) {
                    channel = i;
                    break;
                }
            }

            // The event did not come from one of the four master boxes, so there is nothing to
            // update.
            if(channel == -1) {
                return;
            }
            
            // A channel that is not available, or that picks itself to follow, is forced back to
            // independent with no offset range.
            if(dataContext.Channels[channel].channelAvailable && c.SelectedIndex != channel) {
                // The chosen index is the channel to follow. Setting that channel's own master box
                // to 5 raises SelectionChanged for it, and this handler runs again for that box.
                // If that channel is available, the nested run takes the default case, because 5
                // is not its own index. It then turns differential off for that channel and clears
                // its range box.
                switch(c.SelectedIndex) {
                    case 0:
                        Channel0DiffMasterComboBox.SelectedIndex = 5;
                        Channel0DiffRangeComboBox.SelectedIndex = 0;

                        dataContext.Channels[channel].differentialFrequencyEnable = true;
                        dataContext.Channels[channel].masterFrequencyChannel = 0;

                        // The follower's frequency is bounded to a window that starts at the
                        // followed channel's current value and is as wide as the offset slider's
                        // maximum. For example, a value of 1000 with an offset maximum of 0.01
                        // gives limits of 1000 to 1000.01.
                        dataContext.Channels[channel].Sliders[0].Min = dataContext.Channels[0].Sliders[0].Val;
                        dataContext.Channels[channel].Sliders[0].Max = dataContext.Channels[0].Sliders[0].Val + dataContext.Channels[channel].Sliders[20].Max;
                        break;
                    case 1:
                        Channel1DiffMasterComboBox.SelectedIndex = 5;
                        Channel1DiffRangeComboBox.SelectedIndex = 0;

                        dataContext.Channels[channel].differentialFrequencyEnable = true;
                        dataContext.Channels[channel].masterFrequencyChannel = 1;

                        dataContext.Channels[channel].Sliders[0].Min = dataContext.Channels[1].Sliders[0].Val;
                        dataContext.Channels[channel].Sliders[0].Max = dataContext.Channels[1].Sliders[0].Val + dataContext.Channels[channel].Sliders[20].Max;
                        break;
                    case 2:
                        Channel2DiffMasterComboBox.SelectedIndex = 5;
                        Channel2DiffRangeComboBox.SelectedIndex = 0;

                        dataContext.Channels[channel].differentialFrequencyEnable = true;
                        dataContext.Channels[channel].masterFrequencyChannel = 2;

                        dataContext.Channels[channel].Sliders[0].Min = dataContext.Channels[2].Sliders[0].Val;
                        dataContext.Channels[channel].Sliders[0].Max = dataContext.Channels[2].Sliders[0].Val + dataContext.Channels[channel].Sliders[20].Max;
                        break;
                    case 3:
                        Channel3DiffMasterComboBox.SelectedIndex = 5;
                        Channel3DiffRangeComboBox.SelectedIndex = 0;

                        dataContext.Channels[channel].differentialFrequencyEnable = true;
                        dataContext.Channels[channel].masterFrequencyChannel = 3;

                        dataContext.Channels[channel].Sliders[0].Min = dataContext.Channels[3].Sliders[0].Val;
                        dataContext.Channels[channel].Sliders[0].Max = dataContext.Channels[3].Sliders[0].Val + dataContext.Channels[channel].Sliders[20].Max;
                        break;
                    // Index 4 (independent), index 5 (being followed) and any other index end
                    // differential mode and clear the range box to 0.
                    case 4:
                    default:
                        rangeComboBox.SelectedIndex = 0;
                        dataContext.Channels[channel].differentialFrequencyEnable = false;
                        break;
                }
            } else {
                // Forcing index 4 raises this handler again for the same box. Zeroing the offset
                // maximum makes any later range check treat the channel as having no window.
                c.SelectedIndex = 4;
                dataContext.Channels[channel].Sliders[20].Max = 0;
                dataContext.Channels[channel].differentialFrequencyEnable = false;
            }

            // A differential window is narrow, so the step sizes come from the window's width. For
            // a width of 0.01, the tick and large change are round(0.001, 6) = 0.001.
            if(dataContext.Channels[channel].differentialFrequencyEnable) {
                dataContext.Channels[channel].Sliders[0].TickFrequency = dataContext.Channels[channel].Sliders[0].LargeChange = Math.Round((dataContext.Channels[channel].Sliders[0].Max - dataContext.Channels[channel].Sliders[0].Min) / 10, 6);
                // The small change of 0.000001 matches the six decimal places in the format
                // string, so one small step changes the last shown digit.
                dataContext.Channels[channel].Sliders[0].SmallChange = 0.000001;

                dataContext.Channels[channel].Sliders[0].FormatString = "##0.######";
            } else {
                // A value of -1 records that this channel follows nothing.
                dataContext.Channels[channel].masterFrequencyChannel = -1;

                dataContext.Channels[channel].Sliders[0].Enabled = true;
                // The slider returns to the global frequency limits taken from the shared minimum
                // and maximum sliders.
                dataContext.Channels[channel].Sliders[0].Min = dataContext.minfrequencyslider.Val;
                dataContext.Channels[channel].Sliders[0].Max = dataContext.maxfrequencyslider.Val;

                dataContext.Channels[channel].Sliders[0].FormatString = "##0.###";
                // The offset value is reset so no earlier offset carries over once the channel is
                // independent.
                dataContext.Channels[channel].Sliders[20].Val = 0;

                // The steps scale down from the maximum. For a maximum of 1000, the tick is 100,
                // the large change is 1 and the small change is 0.01.
                dataContext.Channels[channel].Sliders[0].TickFrequency = dataContext.Channels[channel].Sliders[0].Max / 10;
                dataContext.Channels[channel].Sliders[0].LargeChange = dataContext.Channels[channel].Sliders[0].TickFrequency / 100;
                dataContext.Channels[channel].Sliders[0].SmallChange = dataContext.Channels[channel].Sliders[0].LargeChange / 100;
            }

            {
                // This block runs after the change above, so it always sees the new selections.
                // For each channel it keeps index 5 in step with whether any other box selects
                // that channel. For example, if channel 2 stops following channel 0, and no other
                // box still shows 0, channel 0 drops from 5 back to 4.
                if(Channel0DiffMasterComboBox.SelectedIndex == 5) {
                    // Only the other three boxes are checked, because a box that selects its own
                    // channel was already forced to 4 above.
                    if(Channel1DiffMasterComboBox.SelectedIndex != 0 &&
                        Channel2DiffMasterComboBox.SelectedIndex != 0 &&
                        Channel3DiffMasterComboBox.SelectedIndex != 0) {
                        Channel0DiffMasterComboBox.SelectedIndex = 4;
                        dataContext.Channels[0].Sliders[20].Max = 0;
                        dataContext.Channels[0].Sliders[20].Val = 0;
                    } else {
                        // The channel is still followed, so it keeps index 5. Its own range and
                        // offset are cleared because a followed channel has no differential
                        // window.
                        Channel0DiffRangeComboBox.SelectedIndex = 0;
                        dataContext.Channels[0].Sliders[20].Max = 0;
                        dataContext.Channels[0].Sliders[20].Val = 0;
                    }
                } else {
                    // Some other channel follows channel 0 but its box does not show the mark yet,
                    // so it is set to 5. The offset is zeroed in the same way.
                    if(Channel1DiffMasterComboBox.SelectedIndex == 0 ||
                        Channel2DiffMasterComboBox.SelectedIndex == 0 ||
                        Channel3DiffMasterComboBox.SelectedIndex == 0) {
                        Channel0DiffMasterComboBox.SelectedIndex = 5;
                        dataContext.Channels[0].Sliders[20].Max = 0;
                        dataContext.Channels[0].Sliders[20].Val = 0;
                    }
                }

                // This repeats the channel 0 rule for channel 1, using index 1 as the selection
                // that marks it as followed.
                if(Channel1DiffMasterComboBox.SelectedIndex == 5) {
                    if(Channel0DiffMasterComboBox.SelectedIndex != 1 &&
                        Channel2DiffMasterComboBox.SelectedIndex != 1 &&
                        Channel3DiffMasterComboBox.SelectedIndex != 1) {
                        Channel1DiffMasterComboBox.SelectedIndex = 4;
                        dataContext.Channels[1].Sliders[20].Max = 0;
                        dataContext.Channels[1].Sliders[20].Val = 0;
                    } else {
                        Channel1DiffRangeComboBox.SelectedIndex = 0;
                        dataContext.Channels[1].Sliders[20].Max = 0;
                        dataContext.Channels[1].Sliders[20].Val = 0;
                    }
                } else {
                    if(Channel0DiffMasterComboBox.SelectedIndex == 1 ||
                        Channel2DiffMasterComboBox.SelectedIndex == 1 ||
                        Channel3DiffMasterComboBox.SelectedIndex == 1) {
                        Channel1DiffMasterComboBox.SelectedIndex = 5;
                        dataContext.Channels[1].Sliders[20].Max = 0;
                        dataContext.Channels[1].Sliders[20].Val = 0;
                    }
                }

                // This is the same rule for channel 2, keyed on index 2.
                if(Channel2DiffMasterComboBox.SelectedIndex == 5) {
                    if(Channel0DiffMasterComboBox.SelectedIndex != 2 &&
                        Channel1DiffMasterComboBox.SelectedIndex != 2 &&
                        Channel3DiffMasterComboBox.SelectedIndex != 2) {
                        Channel2DiffMasterComboBox.SelectedIndex = 4;
                        dataContext.Channels[2].Sliders[20].Max = 0;
                        dataContext.Channels[2].Sliders[20].Val = 0;
                    } else {
                        Channel2DiffRangeComboBox.SelectedIndex = 0;
                        dataContext.Channels[2].Sliders[20].Max = 0;
                        dataContext.Channels[2].Sliders[20].Val = 0;
                    }
                } else {
                    if(Channel0DiffMasterComboBox.SelectedIndex == 2 ||
                        Channel1DiffMasterComboBox.SelectedIndex == 2 ||
                        Channel3DiffMasterComboBox.SelectedIndex == 2) {
                        Channel2DiffMasterComboBox.SelectedIndex = 5;
                        dataContext.Channels[2].Sliders[20].Max = 0;
                        dataContext.Channels[2].Sliders[20].Val = 0;
                    }
                }

                // This is the same rule for channel 3, keyed on index 3.
                if(Channel3DiffMasterComboBox.SelectedIndex == 5) {
                    if(Channel0DiffMasterComboBox.SelectedIndex != 3 &&
                        Channel1DiffMasterComboBox.SelectedIndex != 3 &&
                        Channel2DiffMasterComboBox.SelectedIndex != 3) {
                        Channel3DiffMasterComboBox.SelectedIndex = 4;
                        dataContext.Channels[3].Sliders[20].Max = 0;
                        dataContext.Channels[3].Sliders[20].Val = 0;
                    } else {
                        Channel3DiffRangeComboBox.SelectedIndex = 0;
                        dataContext.Channels[3].Sliders[20].Max = 0;
                        dataContext.Channels[3].Sliders[20].Val = 0;
                    }
                } else {
                    if(Channel0DiffMasterComboBox.SelectedIndex == 3 ||
                        Channel1DiffMasterComboBox.SelectedIndex == 3 ||
                        Channel2DiffMasterComboBox.SelectedIndex == 3) {
                        Channel3DiffMasterComboBox.SelectedIndex = 5;
                        dataContext.Channels[3].Sliders[20].Max = 0;
                        dataContext.Channels[3].Sliders[20].Val = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Runs when any channel's offset-range selection changes. After the same readiness guards,
        /// it maps the source box to its channel and hands off to CheckChannelDiffRange.
        /// </summary>
        private void ChannelDiffRangeComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            ComboBox c = e.Source as ComboBox;

            int channel = -1;

            if(Channel0DiffMasterComboBox == null) {
                return;
            }

            if(Channel1DiffMasterComboBox == null) {
                return;
            }

            if(Channel2DiffMasterComboBox == null) {
                return;
            }

            if(Channel3DiffMasterComboBox == null) {
                return;
            }

            if(Channel0DiffRangeComboBox == null) {
                return;
            }

            if(Channel1DiffRangeComboBox == null) {
                return;
            }

            if(Channel2DiffRangeComboBox == null) {
                return;
            }

            if(Channel3DiffRangeComboBox == null) {
                return;
            }

            if(dataContext == null) {
                return;
            }

            // An event from an unknown box leaves the method before any state is touched.
            if(c == Channel0DiffRangeComboBox) {
                channel = 0;
            } else if(c == Channel1DiffRangeComboBox) {
                channel = 1;
            } else if(c == Channel2DiffRangeComboBox) {
                channel = 2;
            } else if(c == Channel3DiffRangeComboBox) {
                channel = 3;
            } else {
                return;
            }

            // The check recomputes the limits of all four channels, not only this one.
            CheckChannelDiffRange(channel);
        }

        /// <summary>
        /// Applies the chosen offset range to one channel first, then recomputes the frequency
        /// slider limits and steps for every available channel. The caller must pass 0 to 3; any
        /// other value returns without changes.
        /// </summary>
        private void CheckChannelDiffRange(int channel) {
            ComboBox masterComboBox = null;
            ComboBox rangeComboBox = null;
            int baseChannelFreq;

            switch(channel) {
                case 0:
                    masterComboBox = Channel0DiffMasterComboBox;
                    rangeComboBox = Channel0DiffRangeComboBox;
                    break;
                case 1:
                    masterComboBox = Channel1DiffMasterComboBox;
                    rangeComboBox = Channel1DiffRangeComboBox;
                    break;
                case 2:
                    masterComboBox = Channel2DiffMasterComboBox;
                    rangeComboBox = Channel2DiffRangeComboBox;
                    break;
                case 3:
                    masterComboBox = Channel3DiffMasterComboBox;
                    rangeComboBox = Channel3DiffRangeComboBox;
                    break;
                default:
                    return;
            }

            // A channel that is independent (4) or followed (5) may not have an offset range. Its
            // range box is reset to 0, which raises the range handler again and ends up back here
            // with index 0. Its slider then returns to the global limits.
            if(masterComboBox.SelectedIndex == 5 || masterComboBox.SelectedIndex == 4) {
                rangeComboBox.SelectedIndex = 0;

                dataContext.Channels[channel].Sliders[0].Min = dataContext.minfrequencyslider.Val;
                dataContext.Channels[channel].Sliders[0].Max = dataContext.maxfrequencyslider.Val;

                dataContext.Channels[channel].Sliders[0].FormatString = "##0.###";
            }

            // The same two locals are reused here for each channel in turn, so from this point
            // they no longer refer to the channel that was passed in.
            for(int i = 0;i < 4;i++) {
                switch(i) {
                    case 0:
                        masterComboBox = Channel0DiffMasterComboBox;
                        rangeComboBox = Channel0DiffRangeComboBox;
                        break;
                    case 1:
                        masterComboBox = Channel1DiffMasterComboBox;
                        rangeComboBox = Channel1DiffRangeComboBox;
                        break;
                    case 2:
                        masterComboBox = Channel2DiffMasterComboBox;
                        rangeComboBox = Channel2DiffRangeComboBox;
                        break;
                    case 3:
                        masterComboBox = Channel3DiffMasterComboBox;
                        rangeComboBox = Channel3DiffRangeComboBox;
                        break;
                }

                // Unavailable channels are skipped and keep their current limits.
                if(dataContext.Channels[i].channelAvailable) {
                    // A value of -1 means the channel follows no other channel. Only master
                    // indexes 0 to 3 name a channel to follow.
                    baseChannelFreq = -1;

                    switch(masterComboBox.SelectedIndex) {
                        case 0:
                            baseChannelFreq = 0;
                            break;
                        case 1:
                            baseChannelFreq = 1;
                            break;
                        case 2:
                            baseChannelFreq = 2;
                            break;
                        case 3:
                            baseChannelFreq = 3;
                            break;
                    }

                    // Each range index from 1 to 6 makes the window ten times wider, from 0.00001
                    // up to 1. Index 0, or anything unlisted, means no window.
                    switch(rangeComboBox.SelectedIndex) {
                        case 1:
                            dataContext.Channels[i].Sliders[20].Max = 0.00001;
                            break;
                        case 2:
                            dataContext.Channels[i].Sliders[20].Max = 0.0001;
                            break;
                        case 3:
                            dataContext.Channels[i].Sliders[20].Max = 0.001;
                            break;
                        case 4:
                            dataContext.Channels[i].Sliders[20].Max = 0.01;
                            break;
                        case 5:
                            dataContext.Channels[i].Sliders[20].Max = 0.1;
                            break;
                        case 6:
                            dataContext.Channels[i].Sliders[20].Max = 1;
                            break;
                        case 0:
                        default:
                            dataContext.Channels[i].Sliders[20].Max = 0;
                            break;
                    }

                    // A positive offset maximum is what puts the channel in windowed mode here,
                    // not the differential flag.
                    if(dataContext.Channels[i].Sliders[20].Max > 0) {
                        // The window follows the followed channel's current value. A followed
                        // value of 500 with range index 3 gives limits of 500 to 500.001, and a
                        // tick and large change of round(0.0001, 6) = 0.0001.
                        dataContext.Channels[i].Sliders[0].Min = dataContext.Channels[baseChannelFreq].Sliders[0].Val;
                        dataContext.Channels[i].Sliders[0].Max = dataContext.Channels[baseChannelFreq].Sliders[0].Val + dataContext.Channels[i].Sliders[20].Max;

                        dataContext.Channels[i].Sliders[0].TickFrequency = dataContext.Channels[i].Sliders[0].LargeChange = Math.Round((dataContext.Channels[i].Sliders[0].Max - dataContext.Channels[i].Sliders[0].Min) / 10, 6);
                        dataContext.Channels[i].Sliders[0].SmallChange = 0.000001;

                        dataContext.Channels[i].Sliders[0].FormatString = "##0.######";
                    } else {
                        // Without a window, Min and Max stay as they are and only the steps are
                        // rebuilt from Max, using the same divide-by-10 and divide-by-100 scheme
                        // as the independent branch of the master handler.
                        dataContext.Channels[i].Sliders[0].TickFrequency = dataContext.Channels[i].Sliders[0].Max / 10;
                        dataContext.Channels[i].Sliders[0].LargeChange = dataContext.Channels[i].Sliders[0].TickFrequency / 100;
                        dataContext.Channels[i].Sliders[0].SmallChange = dataContext.Channels[i].Sliders[0].LargeChange / 100;

                        dataContext.Channels[i].Sliders[0].FormatString = "##0.###";
                    }
                }
            }
        }
    }
}
