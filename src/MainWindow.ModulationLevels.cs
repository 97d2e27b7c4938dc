/*
 * Keeps the ramp (RU/RD) and profile-pin channel-assignment combo boxes, each channel's sweep
 * settings and the visible RAM control-word sliders in line with the chosen modulation level. Both
 * selection-changed handlers run UpdateFR1ComboBoxes. It first limits the ramp choices to those
 * the modulation level allows, then switches sweeping off on channels that may not sweep, then
 * calls Show_HideControlWords. Finally it rebuilds the channel-assignment items from each
 * channel's availability and reference links. The shared state is the four-entry
 * dataContext.Channels array, whose channelSelected and channelEnable flags are rewritten at the
 * end. The ramp index is corrected before the assignment list is built, so that list is built from
 * a ramp mode already made legal for the level.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Runtime.Serialization.Json;

namespace iHHSApplication
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// This function controls ramping settings.
        /// When 2-level modulation is chosen, the ramp rate accumulator setting is removed from the ComboBox list.
        /// When 8-level modulation is chosen, the linear sweep setting is removed.
        /// When other levels are chosen, both settings are removed.
        /// </summary>
        /// <param name="Initialise"></param>
        /// <returns></returns>
        private bool UpdateFR1ComboBoxes(bool Initialise) // Called when the modulation level combo box is changed.
            {
            // Returning false here skips every later step, including the channelEnable copy at the
            // end. Both selection handlers below discard the result, so a call made while the
            // window is still being built leaves everything as it was.
            if (RampComboBox == null) { return false; } // Components may not have loaded yet.  
            // Index 0 is 2-level, 1 is 4-level, 2 is 8-level and 3 is 16-level, matching the cases
            // in Show_HideControlWords. Ramp item 1 is linear sweep and item 2 is the ramp rate
            // accumulator. Both are shown or collapsed rather than removed, so item positions stay
            // fixed for the SelectedIndex tests below.
            switch (ModulationLevelComboBox.SelectedIndex) // Check which modulation level has been selected.
                {
                case 0: // 2-level modulation
                    {
                    // Items are fetched by position, so RampComboBox must hold at least three
                    // ComboBoxItem entries in this order. IsEnabled and Visibility are set
                    // together, so a mode that is not allowed is also hidden from the drop-down.
                    ComboBoxItem item =  RampComboBox.Items.GetItemAt(1) as ComboBoxItem; // Linear sweep is enabled
                    item.IsEnabled = true;
                    item.Visibility = System.Windows.Visibility.Visible;
                    item = RampComboBox.Items.GetItemAt(2) as ComboBoxItem; // Ramp rate accumulator is disabled
                    item.IsEnabled = false;
                    item.Visibility = System.Windows.Visibility.Collapsed;
                    // The index is corrected before the profile-pin list is rebuilt, so the switch
                    // on RampComboBox.SelectedIndex further down sees the corrected mode. If
                    // RampComboBox_SelectionChanged is attached to this combo box, the change also
                    // raises it and runs this method again with Initialise true.
                    if (RampComboBox.SelectedIndex == 2) { RampComboBox.SelectedIndex = 1; } // Change to linear sweep if the current mode isn't allowed.
                    break;
                    }
                // This mirrors the 2-level case: 8-level is the only level that keeps the ramp
                // rate accumulator, and linear sweep is withdrawn.
                case 2: // 8-level modulation
                    {
                    ComboBoxItem item = RampComboBox.Items.GetItemAt(1) as ComboBoxItem; // Linear sweep is disabled
                    item.IsEnabled = false;
                    item.Visibility = System.Windows.Visibility.Collapsed;
                    item = RampComboBox.Items.GetItemAt(2) as ComboBoxItem; // Ramp rate accumulator is enabled
                    item.IsEnabled = true;
                    item.Visibility = System.Windows.Visibility.Visible;
                    // A linear-sweep selection left over from 2-level is moved to the accumulator
                    // rather than to none, so ramping stays on when the level changes to 8.
                    if (RampComboBox.SelectedIndex == 1) { RampComboBox.SelectedIndex = 2; } // Change to ramp rate accumulator if the current mode isn't allowed.
                    break;
                    }
                // 4-level, 16-level and any unexpected index land here, leaving item 0 (no RU/RD)
                // as the only usable ramp mode.
                default:
                    {
                    ComboBoxItem item = RampComboBox.Items.GetItemAt(1) as ComboBoxItem; // Linear sweep is disabled
                    item.IsEnabled = false;
                    item.Visibility = System.Windows.Visibility.Collapsed;
                    item = RampComboBox.Items.GetItemAt(2) as ComboBoxItem; // Ramp rate accumulator is disabled
                    item.IsEnabled = false;
                    item.Visibility = System.Windows.Visibility.Collapsed;
                    // Both ramp modes are collapsed, so any index above 0 is pulled back to 0. An
                    // index of -1 (nothing selected) fails the test and is left as it is.
                    if (RampComboBox.SelectedIndex > 0) { RampComboBox.SelectedIndex = 0; } // If this mode isn't an option change to none.
                    break;
                    }
                }

            // Sweeps are permitted only in 2-level mode. The test inside the loop narrows this
            // further by each channel's AFP selection.
            bool FPEnabled = (ModulationLevelComboBox.SelectedIndex == 0); // Allow linear sweep

            // dataContext may still be null during start-up. The sweep reset is then skipped, but
            // the ramp combo box above has already been adjusted.
            if (dataContext != null)
                {
                // Exactly four channels, indices 0 to 3, are assumed here and throughout the
                // method.
                for (int i = 0; i <= 3; i++)
                    {
                    Channel ch = dataContext.Channels[i]; // Get pointer to one channel
                    // Example: in 2-level mode, a channel with AFPSelection 0 gets false and
                    // cannot sweep even though the level allows it. In 4-level mode every channel
                    // gets false, whatever its AFPSelection.
                    bool allowSweep = FPEnabled && (ch.CFRSettings.AFPSelection > 0); // Allow linear sweeps in 2-level mode if AFP selection is RAM enable.
                    dataContext.Channels[i].isLinearSweepEnabled = allowSweep; // This is bound to ComboBox.IsEnabled
                    if (!allowSweep) // Disabling the checkbox doesn't ensure NONE is set, so do it here:
                        {
                        // Sweeping is switched off on this channel and its type is returned to 1.
                        // A channel that may no longer sweep therefore does not keep an old sweep
                        // configuration behind the disabled control.
                        ch.CFRSettings.SweepSelection = 0;
                        ch.CFRSettings.SweepType = 1; // Linear
                        ch.isLinearSweep = false;
                        }
                    }
                }


            // This runs after the sweep reset and before the assignment-list check below. Slider
            // visibility is therefore updated even when the method then returns early because
            // ProfilePinChannelAssignmentsComboBox is missing.
            Show_HideControlWords();

            // Returning here skips the channel rebuild and leaves channelEnable untouched. The
            // ramp and sweep changes made above remain in effect.
            if (ProfilePinChannelAssignmentsComboBox == null) { return false; }  // ProfilePinChannelAssignmentsComboBox may not be initialised yet.

            // The outer switch picks by ramp mode and, for no RU/RD, an inner switch picks by
            // modulation level. Each branch rewrites the text of the same leading ComboBoxItems,
            // so ProfilePinChannelAssignmentsComboBox must hold at least six items, and what each
            // position means depends on the branch taken.
            switch (RampComboBox.SelectedIndex)
                {
                case 0: // RU/RD disabled
                    {
                    // In this no-RU/RD branch, a modulation index outside 0 to 3 matches no case,
                    // so the assignment list and the channel selection stay as they were.
                    switch (ModulationLevelComboBox.SelectedIndex)
                        {
                        case 0: //2-Level
                            {
                            // 2-level without RU/RD offers one option covering all channels, so
                            // item 0 is shown whatever each channel's availability.
                            ComboBoxItem item = ProfilePinChannelAssignmentsComboBox.Items.GetItemAt(0) as ComboBoxItem; // 2Level modulation on all chs

                            // Item text is replaced on every call, because the same item positions
                            // carry different options in each branch.
                            item.Content = "2-level modulation on all channels, no RU/RD";
                            item.IsEnabled = true;
                            item.Visibility = System.Windows.Visibility.Visible;
                            // The loop runs from 1 up to the actual item count, so any items
                            // beyond the six used by other branches are hidden as well.
                            for (int i = 1; i < ProfilePinChannelAssignmentsComboBox.Items.Count; i++)  // Disable all but the first combobox item.
                                {
                                item = ProfilePinChannelAssignmentsComboBox.Items.GetItemAt(i) as ComboBoxItem;
                                item.IsEnabled = false;
                                item.Visibility = System.Windows.Visibility.Collapsed;
                                }
                            // The single option is forced as the selection. Unlike the other
                            // branches there is no search for a visible fallback, because item 0
                            // has just been made visible.
                            ProfilePinChannelAssignmentsComboBox.SelectedIndex = 0;
                            // Both handlers pass true, so the channel selection is rebuilt from
                            // the option. With false, only the list contents change and
                            // channelSelected keeps its earlier values, which the end of the
                            // method still copies into channelEnable.
                            if (Initialise)
                                {
                                if (dataContext != null)
                                    {
                                    // Every available channel becomes selected and every
                                    // unavailable one is deselected. For example, with only CH2
                                    // unavailable the result is CH0, CH1 and CH3 selected.
                                    dataContext.Channels[0].channelSelected = dataContext.Channels[0].channelAvailable;
                                    dataContext.Channels[1].channelSelected = dataContext.Channels[1].channelAvailable;
                                    dataContext.Channels[2].channelSelected = dataContext.Channels[2].channelAvailable;
                                    dataContext.Channels[3].channelSelected = dataContext.Channels[3].channelAvailable;
                                    }
                                }
                            break;
                            }
                        case 1: // 4-level
                            {
                            // Six fixed pairs fill items 0 to 5 in the order CH0+CH1, CH0+CH2,
                            // CH0+CH3, CH1+CH2, CH1+CH3, CH2+CH3. The Initialise switch below
                            // relies on this same order to map an index back to its two channels.
                            ComboBoxItem item = ProfilePinChannelAssignmentsComboBox.Items.GetItemAt(0) as ComboBoxItem; // 4-level using CH0 and CH1, no RU / RD
                            item.Content = "4-level modulation on CH0 and CH1, no RU/RD";
                            // A pair is normally offered only when both of its channels are
                            // available. The pairs that include CH2 (items 1, 3 and 5) relax this
                            // when the other channel is named as a reference channel.
                            if (dataContext.Channels[0].channelAvailable && dataContext.Channels[1].channelAvailable) // These channels are available.
                                {
                                item.IsEnabled = true;
                                item.Visibility = System.Windows.Visibility.Visible;
                                }
                            else // Disable this option.
                                {
                                 item.IsEnabled = false;
                                 item.Visibility = System.Windows.Visibility.Collapsed;
                                }
                             item = ProfilePinChannelAssignmentsComboBox.Items.GetItemAt(1) as ComboBoxItem; // 4-level using CH0 and CH2, no RU/RD
                             item.Content = "4-level modulation on CH0 and CH2, no RU/RD";
                             // CH0 may be unavailable if CH2 or CH1 names channel 0 as its
                             // associatedReferenceChannel, but CH2 itself must be available.
                             // Example: CH0 unavailable, CH1 referencing 0 and CH2 available gives
                             // a visible option. The with-RU/RD counterpart further down checks
                             // only CH2's reference.
                             if ((dataContext.Channels[0].channelAvailable || dataContext.Channels[2].associatedReferenceChannel == 0 || dataContext.Channels[1].associatedReferenceChannel == 0) && // The first channel is available OR a reference channel is CH0 AND
                                dataContext.Channels[2].channelAvailable) // The second channel is available.
                                {
                                item.IsEnabled = true;
                                item.Visibility = System.Windows.Visibility.Visible;
                                }
                            else // Disable this option.
                                {
                                item.IsEnabled = false;
                                item.Visibility = System.Windows.Visibility.Collapsed;
                                }
                            item = ProfilePinChannelAssignmentsComboBox.Items.GetItemAt(2) as ComboBoxItem; // 4-level using CH0 and CH3, no RU/RD
                            item.Content = "4-level modulation on CH0 and CH3, no RU/RD";
                            // This pair has no reference exception: both CH0 and CH3 must be
                            // available.
                            if (dataContext.Channels[0].channelAvailable && dataContext.Channels[3].channelAvailable) // These channels are available.
                                {
                                item.IsEnabled = true;
                                item.Visibility = System.Windows.Visibility.Visible;
                                }
                            else // Disable this option.
                                {
                                item.IsEnabled = false;
                                item.Visibility = System.Windows.Visibility.Collapsed;
                                }
                            item = ProfilePinChannelAssignmentsComboBox.Items.GetItemAt(3) as ComboBoxItem; // 4-level using CH1 and CH2, no RU/RD
                            item.Content = "4-level modulation on CH1 and CH2, no RU/RD";
                            // CH1 may be unavailable only when CH2 names channel 1 as its
                            // reference. CH2 must be available in every case.
                            if ((dataContext.Channels[1].channelAvailable || dataContext.Channels[2].associatedReferenceChannel == 1) && // The first channel is available OR CH2 references CH1 AND
                               dataContext.Channels[2].channelAvailable) // The second channel is available.
                                {
                                item.IsEnabled = true;
                                item.Visibility = System.Windows.Visibility.Visible;
                                }
                            else // Disable this option.
                                {
                                item.IsEnabled = false;
                                item.Visibility = System.Windows.Visibility.Collapsed;
                                }
                            item = ProfilePinChannelAssignmentsComboBox.Items.GetItemAt(4) as ComboBoxItem; // 4-level using CH1 and CH3, no RU/RD
                            item.Content = "4-level modulation on CH1 and CH3, no RU/RD";
                            // This is another fixed pair with no reference exception: CH1 and CH3
                            // must both be available.
                            if (dataContext.Channels[1].channelAvailable && dataContext.Channels[3].channelAvailable) // These channels are available.
                                {
                                item.IsEnabled = true;
                                item.Visibility = System.Windows.Visibility.Visible;
                                }
                            else // Disable this option.
                                {
                                item.IsEnabled = false;
                                item.Visibility = System.Windows.Visibility.Collapsed;
                                }
                            item = ProfilePinChannelAssignmentsComboBox.Items.GetItemAt(5) as ComboBoxItem; // 4-level using CH2 and CH3, no RU/RD
                            item.Content = "4-level modulation on CH2 and CH3, no RU/RD";
                            // Here CH2 is required, and CH3 may be unavailable if CH2 names
                            // channel 3 as its reference.
                            if (dataContext.Channels[2].channelAvailable && // Channel 2 available
                               (dataContext.Channels[3].channelAvailable || dataContext.Channels[2].associatedReferenceChannel == 3)) // Channel 3 available OR CH2 references CH3
                                {
                                item.IsEnabled = true;
                                item.Visibility = System.Windows.Visibility.Visible;
                                }
                            else
                                {
                                item.IsEnabled = false;
                                item.Visibility = System.Windows.Visibility.Collapsed;
                                }
                            // Items from index 6 onward have no meaning at this level and are
                            // hidden, whatever text they held before.
                            for (int i = 6; i < ProfilePinChannelAssignmentsComboBox.Items.Count; i++) // Disable all other combobox items in this level,
                                {
                                item = ProfilePinChannelAssignmentsComboBox.Items.GetItemAt(i) as ComboBoxItem;
                                item.IsEnabled = false;
                                item.Visibility = System.Windows.Visibility.Collapsed;
                                }

                            // The current selection is checked only after all items are updated,
                            // because an option chosen under an earlier level or availability may
                            // have just been collapsed.
                            item = ProfilePinChannelAssignmentsComboBox.Items.GetItemAt(ProfilePinChannelAssignmentsComboBox.SelectedIndex) as ComboBoxItem;
                            if (item.Visibility == System.Windows.Visibility.Collapsed) // The selected option isn't available, choose the first available option.
                                {
                                // The first visible item wins. Example: with CH0 unavailable and
                                // no reference links, items 0 to 2 are collapsed, so item 3
                                // (CH1+CH2) is chosen if CH1 and CH2 are available. If no item is
                                // visible, the loop ends and the selection stays on the collapsed
                                // item.
                                for (int i = 0; i < ProfilePinChannelAssignmentsComboBox.Items.Count; i++)
                                    {
                                    item = ProfilePinChannelAssignmentsComboBox.Items.GetItemAt(i) as ComboBoxItem;
                                    if (item.Visibility == System.Windows.Visibility.Visible) { ProfilePinChannelAssignmentsComboBox.SelectedIndex = i; break; }
                                    }
                                }
                            if (Initialise)
                                {
                                if (dataContext != null)
                                    {
                                    // The index read here is the one left after the fallback
                                    // above, so the selected channels match the option actually
                                    // shown in the combo box.
                                    switch (ProfilePinChannelAssignmentsComboBox.SelectedIndex)
                                        {
                                        // Each case selects the two channels of its pair, each
                                        // only if available, and clears the other two. A pair
                                        // offered through a reference exception therefore ends
                                        // with one selected channel. For example, case 1 with CH0
                                        // unavailable selects only CH2.
                                        case 0:
                                            dataContext.Channels[0].channelSelected = dataContext.Channels[0].channelAvailable;
                                            dataContext.Channels[1].channelSelected = dataContext.Channels[1].channelAvailable;
                                            // The chained assignment clears both remaining
                                            // channels in one statement, because a C# assignment
                                            // yields the assigned value.
                                            dataContext.Channels[2].channelSelected = dataContext.Channels[3].channelSelected = false;
                                            break;
                                        case 1:
                                            dataContext.Channels[0].channelSelected = dataContext.Channels[0].channelAvailable;
                                            dataContext.Channels[2].channelSelected = dataContext.Channels[2].channelAvailable;
                                            dataContext.Channels[1].channelSelected = dataContext.Channels[3].channelSelected = false;
                                            break;
                                        case 2:
                                            dataContext.Channels[0].channelSelected = dataContext.Channels[0].channelAvailable;
                                            dataContext.Channels[3].channelSelected = dataContext.Channels[3].channelAvailable;
                                            dataContext.Channels[1].channelSelected = dataContext.Channels[2].channelSelected = false;
                                            break;
                                        case 3:
                                            dataContext.Channels[1].channelSelected = dataContext.Channels[1].channelAvailable;
                                            dataContext.Channels[2].channelSelected = dataContext.Channels[2].channelAvailable;
                                            dataContext.Channels[0].channelSelected = dataContext.Channels[3].channelSelected = false;
                                            break;
                                        case 4:
                                            dataContext.Channels[1].channelSelected = dataContext.Channels[1].channelAvailable;
                                            dataContext.Channels[3].channelSelected = dataContext.Channels[3].channelAvailable;
                                            dataContext.Channels[0].channelSelected = dataContext.Channels[2].channelSelected = false;
                                            break;
                                        case 5:
                                            dataContext.Channels[2].channelSelected = dataContext.Channels[2].channelAvailable;
                                            dataContext.Channels[3].channelSelected = dataContext.Channels[3].channelAvailable;
                                            dataContext.Channels[0].channelSelected = dataContext.Channels[1].channelSelected = false;
                                            break;
                                        }
                                    }
                                }
                            break;
                            }
                        case 2: // 8-level
                            {
                            // At 8 levels each option uses one channel, so items 0 to 3 map
                            // directly to CH0 to CH3. Each is shown only when its channel is
                            // available, with no reference exception.
                            ComboBoxItem item = ProfilePinChannelAssignmentsComboBox.Items.GetItemAt(0) as ComboBoxItem; // 8-level using CH0, no RU / RD
                            item.Content = "8-level modulation on CH0, no RU/RD";
                            if (dataContext.Channels[0].channelAvailable)
                                {
                                item.IsEnabled = true;
                                item.Visibility = System.Windows.Visibility.Visible;
                                }
                            else // Disable this option.
                                {
                                item.IsEnabled = false;
                                item.Visibility = System.Windows.Visibility.Collapsed;
                                }
                            item = ProfilePinChannelAssignmentsComboBox.Items.GetItemAt(1) as ComboBoxItem; // 8-level using CH1, no RU / RD
                            item.Content = "8-level modulation on CH1, no RU/RD";
                            if (dataContext.Channels[1].channelAvailable)
                                {
                                item.IsEnabled = true;
                                item.Visibility = System.Windows.Visibility.Visible;
                                }
                            else // Disable this option.
                                {
                                item.IsEnabled = false;
                                item.Visibility = System.Windows.Visibility.Collapsed;
                                }
                            item = ProfilePinChannelAssignmentsComboBox.Items.GetItemAt(2) as ComboBoxItem; // 8-level using CH2, no RU / RD
                            item.Content = "8-level modulation on CH2, no RU/RD";
                            if (dataContext.Channels[2].channelAvailable)
                                {
                                item.IsEnabled = true;
                                item.Visibility = System.Windows.Visibility.Visible;
                                }
                            else // Disable this option.
                                {
                                item.IsEnabled = false;
                                item.Visibility = System.Windows.Visibility.Collapsed;
                                }
                            item = ProfilePinChannelAssignmentsComboBox.Items.GetItemAt(3) as ComboBoxItem; // 8-level using CH3, no RU / RD
                            item.Content = "8-level modulation on CH3, no RU/RD";
                            if (dataContext.Channels[3].channelAvailable)
                                {
                                item.IsEnabled = true;
                                item.Visibility = System.Windows.Visibility.Visible;
                                }
                            else // Disable this option.
                                {
                                item.IsEnabled = false;
                                item.Visibility = System.Windows.Visibility.Collapsed;
                                }
                            // Items from 4 onward are hidden, which also removes the pair options
                            // left over from the 4-level or linear-sweep lists.
                            for (int i = 4; i < ProfilePinChannelAssignmentsComboBox.Items.Count; i++) // Disable all other combobox items in this level,
                                {
                                item = ProfilePinChannelAssignmentsComboBox.Items.GetItemAt(i) as ComboBoxItem;
                                item.IsEnabled = false;
                                item.Visibility = System.Windows.Visibility.Collapsed;
                                }
                            // Example: switching from a 4-level CH2+CH3 selection (index 5) to
                            // 8-level finds item 5 collapsed. The scan then picks the first
                            // available single channel, index 0 when CH0 is available.
                            item = ProfilePinChannelAssignmentsComboBox.Items.GetItemAt(ProfilePinChannelAssignmentsComboBox.SelectedIndex) as ComboBoxItem;
                            if (item.Visibility == System.Windows.Visibility.Collapsed) // The selected option isn't available, choose the first available option.
                                {
                                for (int i = 0; i < ProfilePinChannelAssignmentsComboBox.Items.Count; i++)
                                    {
                                    item = ProfilePinChannelAssignmentsComboBox.Items.GetItemAt(i) as ComboBoxItem;
                                    if (item.Visibility == System.Windows.Visibility.Visible) { ProfilePinChannelAssignmentsComboBox.SelectedIndex = i; break; }
                                    }
                                }
                            if (Initialise)
                                {
                                if (dataContext != null)
                                    {
                                    // Index n selects channel n alone, again only if it is
                                    // available, and clears the other three.
                                    switch (ProfilePinChannelAssignmentsComboBox.SelectedIndex)
                                        {
                                        case 0:
                                            dataContext.Channels[0].channelSelected = dataContext.Channels[0].channelAvailable;
                                            dataContext.Channels[1].channelSelected = dataContext.Channels[2].channelSelected = dataContext.Channels[3].channelSelected = false;
                                            break;
                                        case 1:
                                            dataContext.Channels[1].channelSelected = dataContext.Channels[1].channelAvailable;
                                            dataContext.Channels[0].channelSelected = dataContext.Channels[2].channelSelected = dataContext.Channels[3].channelSelected = false;
                                            break;
                                        case 2:
                                            dataContext.Channels[2].channelSelected = dataContext.Channels[2].channelAvailable;
                                            dataContext.Channels[0].channelSelected = dataContext.Channels[1].channelSelected = dataContext.Channels[3].channelSelected = false;
                                            break;
                                        case 3:
                                            dataContext.Channels[3].channelSelected = dataContext.Channels[3].channelAvailable;
                                            dataContext.Channels[0].channelSelected = dataContext.Channels[1].channelSelected = dataContext.Channels[2].channelSelected = false;
                                            break;
                                        }
                                    }
                                }
                            break;
                            }
                        case 3: // 16-level
                            {
                            // This uses the same single-channel layout as the 8-level case and
                            // only the text differs, so indices 0 to 3 still mean CH0 to CH3.
                            ComboBoxItem item = ProfilePinChannelAssignmentsComboBox.Items.GetItemAt(0) as ComboBoxItem; // 16-level using CH0, no RU / RD
                            item.Content = "16-level modulation on CH0, no RU/RD";
                            if (dataContext.Channels[0].channelAvailable)
                                {
                                item.IsEnabled = true;
                                item.Visibility = System.Windows.Visibility.Visible;
                                }
                            else // Disable this option.
                                {
                                item.IsEnabled = false;
                                item.Visibility = System.Windows.Visibility.Collapsed;
                                }
                            item = ProfilePinChannelAssignmentsComboBox.Items.GetItemAt(1) as ComboBoxItem; // 16-level using CH1, no RU / RD
                            item.Content = "16-level modulation on CH1, no RU/RD";
                            if (dataContext.Channels[1].channelAvailable)
                                {
                                item.IsEnabled = true;
                                item.Visibility = System.Windows.Visibility.Visible;
                                }
                            else // Disable this option.
                                {
                                item.IsEnabled = false;
                                item.Visibility = System.Windows.Visibility.Collapsed;
                                }
                            item = ProfilePinChannelAssignmentsComboBox.Items.GetItemAt(2) as ComboBoxItem; // 16-level using CH2, no RU / RD
                            item.Content = "16-level modulation on CH2, no RU/RD";
                            if (dataContext.Channels[2].channelAvailable)
                                {
                                item.IsEnabled = true;
                                item.Visibility = System.Windows.Visibility.Visible;
                                }
                            else // Disable this option.
                                {
                                item.IsEnabled = false;
                                item.Visibility = System.Windows.Visibility.Collapsed;
                                }
                            item = ProfilePinChannelAssignmentsComboBox.Items.GetItemAt(3) as ComboBoxItem; // 16-level using CH3, no RU / RD
                            item.Content = "16-level modulation on CH3, no RU/RD";
                            if (dataContext.Channels[3].channelAvailable)
                                {
                                item.IsEnabled = true;
                                item.Visibility = System.Windows.Visibility.Visible;
                                }
                            else // Disable this option.
                                {
                                item.IsEnabled = false;
                                item.Visibility = System.Windows.Visibility.Collapsed;
                                }
                            for (int i = 4; i < ProfilePinChannelAssignmentsComboBox.Items.Count; i++) // Disable all other combobox items in this level,
                                {
                                item = ProfilePinChannelAssignmentsComboBox.Items.GetItemAt(i) as ComboBoxItem;
                                item.IsEnabled = false;
                                item.Visibility = System.Windows.Visibility.Collapsed;
                                }
                            // A selection left over from a higher-numbered option is moved to the
                            // first available channel.
                            item = ProfilePinChannelAssignmentsComboBox.Items.GetItemAt(ProfilePinChannelAssignmentsComboBox.SelectedIndex) as ComboBoxItem;
                            if (item.Visibility == System.Windows.Visibility.Collapsed) // The selected option isn't available, choose the first available option.
                                {
                                for (int i = 0; i < ProfilePinChannelAssignmentsComboBox.Items.Count; i++)
                                    {
                                    item = ProfilePinChannelAssignmentsComboBox.Items.GetItemAt(i) as ComboBoxItem;
                                    if (item.Visibility == System.Windows.Visibility.Visible) { ProfilePinChannelAssignmentsComboBox.SelectedIndex = i; break; }
                                    }
                                }
                            if (Initialise)
                                {
                                if (dataContext != null)
                                    {
                                    // This is the same mapping as the 8-level branch: the selected
                                    // index becomes the only selected channel.
                                    switch (ProfilePinChannelAssignmentsComboBox.SelectedIndex)
                                        {
                                        case 0:
                                            dataContext.Channels[0].channelSelected = dataContext.Channels[0].channelAvailable;
                                            dataContext.Channels[1].channelSelected = dataContext.Channels[2].channelSelected = dataContext.Channels[3].channelSelected = false;
                                            break;
                                        case 1:
                                            dataContext.Channels[1].channelSelected = dataContext.Channels[1].channelAvailable;
                                            dataContext.Channels[0].channelSelected = dataContext.Channels[2].channelSelected = dataContext.Channels[3].channelSelected = false;
                                            break;
                                        case 2:
                                            dataContext.Channels[2].channelSelected = dataContext.Channels[2].channelAvailable;
                                            dataContext.Channels[0].channelSelected = dataContext.Channels[1].channelSelected = dataContext.Channels[3].channelSelected = false;
                                            break;
                                        case 3:
                                            dataContext.Channels[3].channelSelected = dataContext.Channels[3].channelAvailable;
                                            dataContext.Channels[0].channelSelected = dataContext.Channels[1].channelSelected = dataContext.Channels[2].channelSelected = false;
                                            break;
                                        }
                                    }
                                }
                            break;
                            }
                        }
                    break;
                    }
                case 1: // Linear sweep RU/RD, only offered with 2-level modulation
                    {
                    // Linear sweep reuses the six two-channel pairs of the 4-level list, in the
                    // same order and with RU/RD wording. The Initialise mapping below is therefore
                    // identical to the 4-level one.
                    ComboBoxItem item = ProfilePinChannelAssignmentsComboBox.Items.GetItemAt(0) as ComboBoxItem; // 2 level using CH0 adn CH1, with RU / RD

                    item.Content = "2-level modulation on CH0 and CH1, with RU/RD";
                    if (dataContext.Channels[0].channelAvailable && dataContext.Channels[1].channelAvailable) // These channels are available.
                        {
                        item.IsEnabled = true;
                        item.Visibility = System.Windows.Visibility.Visible;
                        }
                    else // Disable this option.
                        {
                        item.IsEnabled = false;
                        item.Visibility = System.Windows.Visibility.Collapsed;
                        }


                    item = ProfilePinChannelAssignmentsComboBox.Items.GetItemAt(1) as ComboBoxItem; // 2 level using CH0 and CH2, with RU / RD
                    item.Content = "2-level modulation on CH0 and CH2, with RU/RD";
                    // Only CH2 naming channel 0 as its reference can stand in for an unavailable
                    // CH0 here, and CH2 must be available.
                    if ((dataContext.Channels[0].channelAvailable || dataContext.Channels[2].associatedReferenceChannel == 0) && // The first channel is available OR CH2 references CH0 AND
                       dataContext.Channels[2].channelAvailable) // The second channel is available.
                        {
                        item.IsEnabled = true;
                        item.Visibility = System.Windows.Visibility.Visible;
                        }
                    else // Disable this option.
                        {
                        item.IsEnabled = false;
                        item.Visibility = System.Windows.Visibility.Collapsed;
                        }

                    item = ProfilePinChannelAssignmentsComboBox.Items.GetItemAt(2) as ComboBoxItem; // 2 level using CH0 and CH3, with RU /RD
                    item.Content = "2-level modulation on CH0 and CH3, with RU/RD";
                    if (dataContext.Channels[0].channelAvailable && dataContext.Channels[3].channelAvailable) // These channels are available.
                        {
                        item.IsEnabled = true;
                        item.Visibility = System.Windows.Visibility.Visible;
                        }
                    else // Disable this option.
                        {
                        item.IsEnabled = false;
                        item.Visibility = System.Windows.Visibility.Collapsed;
                        }

                    item = ProfilePinChannelAssignmentsComboBox.Items.GetItemAt(3) as ComboBoxItem; // 2 level using CH1 and CH2, with RU / RD
                    item.Content = "2-level modulation on CH1 and CH2, with RU/RD";
                    // CH1 may be unavailable when CH2 names channel 1 as its reference, and CH2 is
                    // still required.
                    if ((dataContext.Channels[1].channelAvailable || dataContext.Channels[2].associatedReferenceChannel == 1) && // The first channel is available OR CH2 references CH1 AND
                       dataContext.Channels[2].channelAvailable) // The second channel is available.
                        {
                        item.IsEnabled = true;
                        item.Visibility = System.Windows.Visibility.Visible;
                        }
                    else // Disable this option.
                        {
                        item.IsEnabled = false;
                        item.Visibility = System.Windows.Visibility.Collapsed;
                        }

                    item = ProfilePinChannelAssignmentsComboBox.Items.GetItemAt(4) as ComboBoxItem; // 2 level using CH1 and CH3, with RU /RD
                    item.Content = "2-level modulation on CH1 and CH3, with RU/RD";
                    if (dataContext.Channels[1].channelAvailable && dataContext.Channels[3].channelAvailable) // These channels are available.
                        {
                        item.IsEnabled = true;
                        item.Visibility = System.Windows.Visibility.Visible;
                        }
                    else // Disable this option.
                        {
                        item.IsEnabled = false;
                        item.Visibility = System.Windows.Visibility.Collapsed;
                        }

                    item = ProfilePinChannelAssignmentsComboBox.Items.GetItemAt(5) as ComboBoxItem; // 2 level using CH3 and CH2, with RU /RD
                    item.Content = "2-level modulation on CH2 and CH3, with RU/RD";
                    // CH3 may be unavailable when CH2 names channel 3 as its reference. CH2 is
                    // required in every case.
                    if ((dataContext.Channels[3].channelAvailable || dataContext.Channels[2].associatedReferenceChannel == 3) && // Channel 3 available OR CH2 references CH3 AND
                       dataContext.Channels[2].channelAvailable) // Channel 2 available.
                        {
                        item.IsEnabled = true;
                        item.Visibility = System.Windows.Visibility.Visible;
                        }
                    else // Disable this option.
                        {
                        item.IsEnabled = false;
                        item.Visibility = System.Windows.Visibility.Collapsed;
                        }

                    // Items beyond the six pairs are hidden.
                    for (int i = 6; i < ProfilePinChannelAssignmentsComboBox.Items.Count; i++) // Disable all other combobox items in this level,
                        {
                        item = ProfilePinChannelAssignmentsComboBox.Items.GetItemAt(i) as ComboBoxItem;
                        item.IsEnabled = false;
                        item.Visibility = System.Windows.Visibility.Collapsed;
                        }

                    // The fallback works as in the no-RU/RD branches. When every pair is
                    // collapsed, the old index is kept and the switch below still acts on it.
                    item = ProfilePinChannelAssignmentsComboBox.Items.GetItemAt(ProfilePinChannelAssignmentsComboBox.SelectedIndex) as ComboBoxItem;
                    if (item.Visibility == System.Windows.Visibility.Collapsed) // The selected option isn't available, choose the first available option.
                        {
                        for (int i = 0; i < ProfilePinChannelAssignmentsComboBox.Items.Count; i++)
                            {
                            item = ProfilePinChannelAssignmentsComboBox.Items.GetItemAt(i) as ComboBoxItem;
                            if (item.Visibility == System.Windows.Visibility.Visible) { ProfilePinChannelAssignmentsComboBox.SelectedIndex = i; break; }
                            }
                        }
                    // Now change the selected channel(s) to reflect the option just selected:
                    if (Initialise)
                        {
                        if (dataContext != null)
                            {
                            // Case numbers follow the pair order of items 0 to 5. An index outside
                            // 0 to 5 matches no case and leaves channelSelected as it was.
                            switch (ProfilePinChannelAssignmentsComboBox.SelectedIndex)
                                {
                                case 0:
                                    dataContext.Channels[0].channelSelected = dataContext.Channels[0].channelAvailable;
                                    dataContext.Channels[1].channelSelected = dataContext.Channels[1].channelAvailable;
                                    dataContext.Channels[2].channelSelected = dataContext.Channels[3].channelSelected = false;
                                    break;
                                case 1:
                                    dataContext.Channels[0].channelSelected = dataContext.Channels[0].channelAvailable;
                                    dataContext.Channels[2].channelSelected = dataContext.Channels[2].channelAvailable;
                                    dataContext.Channels[1].channelSelected = dataContext.Channels[3].channelSelected = false;
                                    break;
                                case 2:
                                    dataContext.Channels[0].channelSelected = dataContext.Channels[0].channelAvailable;
                                    dataContext.Channels[3].channelSelected = dataContext.Channels[3].channelAvailable;
                                    dataContext.Channels[1].channelSelected = dataContext.Channels[2].channelSelected = false;
                                    break;
                                case 3:
                                    dataContext.Channels[1].channelSelected = dataContext.Channels[1].channelAvailable;
                                    dataContext.Channels[2].channelSelected = dataContext.Channels[2].channelAvailable;
                                    dataContext.Channels[0].channelSelected = dataContext.Channels[3].channelSelected = false;
                                    break;
                                case 4:
                                    dataContext.Channels[1].channelSelected = dataContext.Channels[1].channelAvailable;
                                    dataContext.Channels[3].channelSelected = dataContext.Channels[3].channelAvailable;
                                    dataContext.Channels[0].channelSelected = dataContext.Channels[2].channelSelected = false;
                                    break;
                                case 5:
                                    dataContext.Channels[2].channelSelected = dataContext.Channels[2].channelAvailable;
                                    dataContext.Channels[3].channelSelected = dataContext.Channels[3].channelAvailable;
                                    dataContext.Channels[0].channelSelected = dataContext.Channels[1].channelSelected = false;
                                    break;
                                }
                            }
                        }
                    break;
                    }
                case 2: // Ramp rate accumulator RU/RD, only offered with 8-level modulation
                    {
                    // The accumulator mode goes with 8-level modulation and uses one channel per
                    // option. Items 0 to 3 again stand for CH0 to CH3, each offered only when its
                    // channel is available.
                    ComboBoxItem item = ProfilePinChannelAssignmentsComboBox.Items.GetItemAt(0) as ComboBoxItem; // CH0, with RU / RD
                    item.Content = "8-level modulation on CH0, with RU/RD";
                    if (dataContext.Channels[0].channelAvailable)
                        {
                        item.IsEnabled = true;
                        item.Visibility = System.Windows.Visibility.Visible;
                        }
                    else // Disable this option.
                        {
                        item.IsEnabled = false;
                        item.Visibility = System.Windows.Visibility.Collapsed;
                        }
                    item = ProfilePinChannelAssignmentsComboBox.Items.GetItemAt(1) as ComboBoxItem; // CH1, with RU / RD
                    item.Content = "8-level modulation on CH1, with RU/RD";
                    if (dataContext.Channels[1].channelAvailable)
                        {
                        item.IsEnabled = true;
                        item.Visibility = System.Windows.Visibility.Visible;
                        }
                    else // Disable this option.
                        {
                        item.IsEnabled = false;
                        item.Visibility = System.Windows.Visibility.Collapsed;
                        }
                    item = ProfilePinChannelAssignmentsComboBox.Items.GetItemAt(2) as ComboBoxItem; // CH2, with RU / RD
                    item.Content = "8-level modulation on CH2, with RU/RD";
                    if (dataContext.Channels[2].channelAvailable)
                        {
                        item.IsEnabled = true;
                        item.Visibility = System.Windows.Visibility.Visible;
                        }
                    else // Disable this option.
                        {
                        item.IsEnabled = false;
                        item.Visibility = System.Windows.Visibility.Collapsed;
                        }
                    item = ProfilePinChannelAssignmentsComboBox.Items.GetItemAt(3) as ComboBoxItem; // CH3, with RU / RD
                    item.Content = "8-level modulation on CH3, with RU/RD";
                    if (dataContext.Channels[3].channelAvailable)
                        {
                        item.IsEnabled = true;
                        item.Visibility = System.Windows.Visibility.Visible;
                        }
                    else // Disable this option.
                        {
                        item.IsEnabled = false;
                        item.Visibility = System.Windows.Visibility.Collapsed;
                        }
                    // There are only four single-channel options, so items from 4 onward are
                    // hidden.
                    for (int i = 4; i < ProfilePinChannelAssignmentsComboBox.Items.Count; i++) // Disable all other combobox items in this level,
                        {
                        item = ProfilePinChannelAssignmentsComboBox.Items.GetItemAt(i) as ComboBoxItem;
                        item.IsEnabled = false;
                        item.Visibility = System.Windows.Visibility.Collapsed;
                        }

                    // Example: entering accumulator mode with a pair still selected at index 5
                    // finds that item collapsed, which starts the search for the first available
                    // channel.
                    item = ProfilePinChannelAssignmentsComboBox.Items.GetItemAt(ProfilePinChannelAssignmentsComboBox.SelectedIndex) as ComboBoxItem;
                    if (item.Visibility == System.Windows.Visibility.Collapsed) // The selected option isn't available, choose the first available option.
                        {
                        for (int i = 0; i < ProfilePinChannelAssignmentsComboBox.Items.Count; i++)
                            {
                            item = ProfilePinChannelAssignmentsComboBox.Items.GetItemAt(i) as ComboBoxItem;
                            if (item.Visibility == System.Windows.Visibility.Visible) { ProfilePinChannelAssignmentsComboBox.SelectedIndex = i; break; }
                            }
                        }
                    if (Initialise)
                        {
                        if (dataContext != null)
                            {
                            // The remaining index is mapped to a single selected channel, and the
                            // other three are cleared.
                            switch (ProfilePinChannelAssignmentsComboBox.SelectedIndex)
                                {
                                case 0:
                                    dataContext.Channels[0].channelSelected = dataContext.Channels[0].channelAvailable;
                                    dataContext.Channels[1].channelSelected = dataContext.Channels[2].channelSelected = dataContext.Channels[3].channelSelected = false;
                                    break;
                                case 1:
                                    dataContext.Channels[1].channelSelected = dataContext.Channels[1].channelAvailable;
                                    dataContext.Channels[0].channelSelected = dataContext.Channels[2].channelSelected = dataContext.Channels[3].channelSelected = false;
                                    break;
                                case 2:
                                    dataContext.Channels[2].channelSelected = dataContext.Channels[2].channelAvailable;
                                    dataContext.Channels[0].channelSelected = dataContext.Channels[1].channelSelected = dataContext.Channels[3].channelSelected = false;
                                    break;
                                case 3:
                                    dataContext.Channels[3].channelSelected = dataContext.Channels[3].channelAvailable;
                                    dataContext.Channels[0].channelSelected = dataContext.Channels[1].channelSelected = dataContext.Channels[2].channelSelected = false;
                                    break;
                                }
                            }
                        }
                    break;
                    }
                }
            // Once the method gets this far with a dataContext, channelEnable is copied from
            // channelSelected. With Initialise false it therefore reflects whatever selection the
            // channels already had.
            if (dataContext != null)
                {
                dataContext.Channels[0].channelEnable = dataContext.Channels[0].channelSelected;
                dataContext.Channels[1].channelEnable = dataContext.Channels[1].channelSelected;
                dataContext.Channels[2].channelEnable = dataContext.Channels[2].channelSelected;
                dataContext.Channels[3].channelEnable = dataContext.Channels[3].channelSelected;
                }
            // The result is true only when dataContext exists. A missing RampComboBox or
            // ProfilePinChannelAssignmentsComboBox has already returned false.
            if (dataContext != null) { return (true); } else { return (false); }
            }


        /// <summary>
        /// This function hides RAM related control words when they are not needed.
        /// </summary>
        private void Show_HideControlWords()
            {
            // The starting value of 3 also covers a modulation index outside 0 to 3, such as -1
            // when nothing is selected.
            int maxVisibleCFRWord = 3;
            // The limit is the level count plus one: 2 levels give 3, 4 give 5, 8 give 9 and 16
            // give 17. Sliders 3 up to that index stay visible and the rest are hidden.
            switch (ModulationLevelComboBox.SelectedIndex)
                {
                case 0: //2-level modulation
                    maxVisibleCFRWord = 3;
                    break;
                case 1: //4-level modulation
                    maxVisibleCFRWord = 5;
                    break;
                case 2: //8-level modulation
                    maxVisibleCFRWord = 9;
                    break;
                case 3: //16-level modulation
                    maxVisibleCFRWord = 17;
                    break;
                }
                {
                // Nothing is shown or hidden while dataContext is null.
                if (dataContext != null)
                    {
                    for (int i = 0; i <= 3; i++)
                        {
                        // A channel with AFPSelection 0 hides all of sliders 3 to 17, whatever the
                        // modulation level.
                        bool ChannelEnabled = (dataContext.Channels[i].CFRSettings.AFPSelection > 0);
                        // Sliders 0 to 2 are never changed here, and each channel's Sliders
                        // collection must reach index 17.
                        for (int j = 3; j <= 17; j++)
                            {
                            // Once j passes the limit, the flag stays false for the rest of the
                            // loop. Example for 4-level with AFPSelection 1: sliders 3, 4 and 5
                            // are visible and sliders 6 to 17 are hidden.
                            ChannelEnabled = ChannelEnabled && (j <= maxVisibleCFRWord);
                            dataContext.Channels[i].Sliders[j].IsVisible = ChannelEnabled;
                            }
                        }
                }
            }
        }


        /// <summary>
        /// This event handler runs when the modulation ComboBox has an item selected.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ModulationLevelComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
            {
            // Passing true makes a level change also rebuild which channels are selected, not just
            // the option lists.
            UpdateFR1ComboBoxes(true);
            }


        /// <summary>
        /// This event handler runs when the ramp ComboBox has an item selected.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RampComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
            {
            // A ramp change gets the same full refresh as a level change, because a new ramp mode
            // swaps the assignment list and with it the selected channels.
            UpdateFR1ComboBoxes(true);
            }
        }
    }
