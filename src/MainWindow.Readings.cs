/*
 * Turns raw device readings into on-screen state for the WPF main window. UpdateAnalogs walks a
 * byte buffer from offset DDS.DATA_0, reading consecutive little-endian 16-bit values and writing
 * each to the progress bars of a running channel number. UpdatePortC and UpdatePortD take one
 * 16-bit port word and map single bits to check boxes, and for port D also to LED shape fill
 * colours. Every UI write goes through Dispatcher.Invoke, so these methods can run on a non-UI
 * thread, and each write blocks until the UI thread has applied it. No state is kept between
 * calls.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using DDSDeclarations;

namespace iHHSApplication
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// analogNo is the channel of the first value in the buffer and NumAnalogs the number of
        /// values, so analogNo=6 with NumAnalogs=3 fills channels 6, 7 and 8. The buffer must hold
        /// at least DDS.DATA_0 + 2*NumAnalogs bytes or indexing throws IndexOutOfRangeException.
        /// Channels above 15 match no case, so their values are read but not shown.
        /// </summary>
        private void UpdateAnalogs(ushort analogNo, ushort NumAnalogs, byte[] data)
        {
            // i is a byte offset into data, not a channel number; it starts where the readings
            // begin and moves two bytes per value.
            ushort i = DDS.DATA_0;

            // Post-decrement tests the old count, so the body runs exactly NumAnalogs times and a
            // count of zero runs it not at all.
            while (NumAnalogs-- > 0)
            {
                // Low byte first: data[i]=0x34 and data[i+1]=0x12 give 0x1234 = 4660. The sum
                // never exceeds 0xFFFF, so the ushort cast loses nothing.
                ushort dataValue = (ushort)((data[i]) + (data[i + 1] << 8)); i += 2;

                // Post-increment switches on the current channel and leaves analogNo at the next
                // one for the following value.
                switch(analogNo++)
                {
                    // Channels 0, 1, 6 and 7 update three bars, the others two. Bars receive the
                    // raw count unscaled; WPF clamps Value into each bar's Minimum and Maximum.
                    case 0: // 7a(31)/10(20) AD0
                      // dataValue is declared inside the loop body, so each lambda captures this
                      // iteration's reading; each Invoke is a separate synchronous trip to the UI
                      // thread.
                      this.Dispatcher.Invoke(new Action(() => { AD0progressBar.Value = dataValue; }));
                      this.Dispatcher.Invoke(new Action(() => { ADC0progressBar.Value = dataValue; }));
                      this.Dispatcher.Invoke(new Action(() => { iSA240ADC0progressBar.Value = dataValue; }));
                      break;
                    case 1: // 7b(31)/11(20) AD1
                      this.Dispatcher.Invoke(new Action(() => { AD1progressBar.Value = dataValue; }));
                      this.Dispatcher.Invoke(new Action(() => { ADC1progressBar.Value = dataValue; }));
                      this.Dispatcher.Invoke(new Action(() => { iSA240ADC1progressBar.Value = dataValue; }));
                      break;

                    case 2: // 7c(31)/12(20) AD2
                      this.Dispatcher.Invoke(new Action(() => { ADC2progressBar.Value = dataValue; }));
                      this.Dispatcher.Invoke(new Action(() => { iSA240ADC2progressBar.Value = dataValue; }));
                      break;

                    case 3: // 7d(31)/13(20) AD3
                      this.Dispatcher.Invoke(new Action(() => { ADC3progressBar.Value = dataValue; }));
                      this.Dispatcher.Invoke(new Action(() => { iSA240ADC3progressBar.Value = dataValue; }));
                      break;

                    case 4: // 7e(31)/14(20) AD4
                      this.Dispatcher.Invoke(new Action(() => { ADC4progressBar.Value = dataValue; }));
                      this.Dispatcher.Invoke(new Action(() => { iSA240ADC4progressBar.Value = dataValue; }));
                      break;

                    case 5: // 7f(31)/15(20) AD5
                      this.Dispatcher.Invoke(new Action(() => { ADC5progressBar.Value = dataValue; }));
                      this.Dispatcher.Invoke(new Action(() => { iSA240ADC5progressBar.Value = dataValue; }));
                       break;

                    case 6: // 7g(31)/16(20) AD6
                      // Like channels 0 and 1, channel 6 also drives an AD-prefixed bar besides
                      // its ADC and iSA240ADC bars.
                      this.Dispatcher.Invoke(new Action(() => { AD6progressBar.Value = dataValue; }));
                      this.Dispatcher.Invoke(new Action(() => { ADC6progressBar.Value = dataValue; }));
                      this.Dispatcher.Invoke(new Action(() => { iSA240ADC6progressBar.Value = dataValue; }));
                      break;
                    case 7: // 7h(31)/17(20) AD7
                      this.Dispatcher.Invoke(new Action(() => { AD7progressBar.Value = dataValue; }));
                      this.Dispatcher.Invoke(new Action(() => { ADC7progressBar.Value = dataValue; }));
                      this.Dispatcher.Invoke(new Action(() => { iSA240ADC7progressBar.Value = dataValue; }));
                       break;

                    case 8: // 8(31)/18(20) AD8
                       this.Dispatcher.Invoke(new Action(() => { ADC8progressBar.Value = dataValue; }));
                       this.Dispatcher.Invoke(new Action(() => { iSA240ADC8progressBar.Value = dataValue; }));
                       break;
                    case 9: // 9(31)/19(20) AD9
                       this.Dispatcher.Invoke(new Action(() => { ADC9progressBar.Value = dataValue; }));
                       this.Dispatcher.Invoke(new Action(() => { iSA240ADC9progressBar.Value = dataValue; }));
                       break;

                    case 10: // 10(31)/20(20) AD10
                       this.Dispatcher.Invoke(new Action(() => { ADC10progressBar.Value = dataValue; }));
                       this.Dispatcher.Invoke(new Action(() => { iSA240ADC10progressBar.Value = dataValue; }));
                       break;

                    case 11: // 11(31)/21(20) AD11
                       this.Dispatcher.Invoke(new Action(() => { ADC11progressBar.Value = dataValue; }));
                       this.Dispatcher.Invoke(new Action(() => { iSA240ADC11progressBar.Value = dataValue; }));
                       break;

                    case 12: // 12(31)/22(20) AD12
                       this.Dispatcher.Invoke(new Action(() => { ADC12progressBar.Value = dataValue; }));
                       this.Dispatcher.Invoke(new Action(() => { iSA240ADC12progressBar.Value = dataValue; }));
                       break;

                    case 13:// 13(31)/23(20) AD13
                       this.Dispatcher.Invoke(new Action(() => { ADC13progressBar.Value = dataValue; }));
                       this.Dispatcher.Invoke(new Action(() => { iSA240ADC13progressBar.Value = dataValue; }));
                      break;

                    case 14:// 14(31)/24(20) AD14
                      this.Dispatcher.Invoke(new Action(() => { ADC14progressBar.Value = dataValue; }));
                      this.Dispatcher.Invoke(new Action(() => { iSA240ADC14progressBar.Value = dataValue; }));
                      break;

                    case 15: // 15(31)/25(20) AD15
                      this.Dispatcher.Invoke(new Action(() => { ADC15progressBar.Value = dataValue; }));
                      this.Dispatcher.Invoke(new Action(() => { iSA240ADC15progressBar.Value = dataValue; }));
                       break;
                 }
            }
        }

        /// <summary>
        /// Every tested bit has both a true and a false branch, so each box mirrors the current
        /// word and clears when its bit drops; bits outside the five DDS masks are ignored.
        /// </summary>
        private void UpdatePortC(ushort dataValue)
        {
            // The mask comes from DDS; any nonzero AND result counts as set, whatever the mask
            // value.
            if ((dataValue & DDS.HRP1_iHHS) != 0) //Write PORTC 10th bit (HRP1) on HRP1checkBox
            { this.Dispatcher.Invoke(new Action(() => { HRP1checkBox.IsChecked = true; })); }
            else
            { this.Dispatcher.Invoke(new Action(() => { HRP1checkBox.IsChecked = false; })); }

            if ((dataValue & DDS.HRP2_iHHS) != 0) //Write PORTC 11th bit (HRP2) on HRP2checkBox
            { this.Dispatcher.Invoke(new Action(() => { HRP2checkBox.IsChecked = true; })); }
            else
            { this.Dispatcher.Invoke(new Action(() => { HRP2checkBox.IsChecked = false; })); }

            if ((dataValue & DDS.HRP3_iHHS) != 0) //Write PORTC 12th bit (HRP3) on HRP3checkBox
            { this.Dispatcher.Invoke(new Action(() => { HRP3checkBox.IsChecked = true; })); }
            else
            { this.Dispatcher.Invoke(new Action(() => { HRP3checkBox.IsChecked = false; })); }

            if ((dataValue & DDS.HRP4_iHHS) != 0) //Write PORTC 13th bit (HRP4) on HRP4checkBox
            { this.Dispatcher.Invoke(new Action(() => { HRP4checkBox.IsChecked = true; })); }
            else
            { this.Dispatcher.Invoke(new Action(() => { HRP4checkBox.IsChecked = false; })); }

            // INT_TRIG is tested last, but the tests are independent, so their order has no
            // effect.
            if ((dataValue & DDS.INT_TRIG) != 0) //Write PORTC 8th bit (INT_TRI) on INT_TRIcheckBox
            { this.Dispatcher.Invoke(new Action(() => { INT_TRIcheckBox.IsChecked = true; })); }
            else
            { this.Dispatcher.Invoke(new Action(() => { INT_TRIcheckBox.IsChecked = false; })); }

        }

        /// <summary>
        /// Same bit-to-box mapping as UpdatePortC, but four LED bits and GBIAS_iSA also recolour a
        /// shape, and bits 0 to 3 drive IO boxes through literal masks.
        /// </summary>
        private void UpdatePortD(ushort dataValue)
        {
            // Set bits show the darker shade and clear bits the lighter one: DarkGreen/LightGreen
            // for LED1 and LED2, DarkKhaki/Yellow for LED3 and GBias, DarkRed/Red for LED4. A new
            // brush is created on every call.
            if ((dataValue & DDS.LED1) != 0) //Write PORTD 12th bit (LED1) on Led1checkBox
            {     this.Dispatcher.Invoke(new Action(() => { Led1.Fill = new SolidColorBrush(Colors.DarkGreen); }));
                  // Fill and check box are written in two separate Invoke calls, so another
                  // UI-thread action could run between them.
                  this.Dispatcher.Invoke(new Action(() => { Led1checkBox.IsChecked = true; }));
            }
            else
            { 
                  this.Dispatcher.Invoke(new Action(() => { Led1.Fill = new SolidColorBrush(Colors.LightGreen); }));
                  this.Dispatcher.Invoke(new Action(() => { Led1checkBox.IsChecked = false; }));
            }

            if ((dataValue & DDS.LED2) != 0) //Write PORTD 13th bit (LED2) on Led2checkBox
            {      this.Dispatcher.Invoke(new Action(() => { Led2.Fill = new SolidColorBrush(Colors.DarkGreen); }));
                   this.Dispatcher.Invoke(new Action(() => { Led2checkBox.IsChecked = true; }));
            }
            else
            { 
                   this.Dispatcher.Invoke(new Action(() => { Led2.Fill = new SolidColorBrush(Colors.LightGreen); }));
                   this.Dispatcher.Invoke(new Action(() => { Led2checkBox.IsChecked = false; }));
            }

            if ((dataValue & DDS.LED3) != 0) //Write PORTD 14th bit (LED3) on Led3checkBox
            {       this.Dispatcher.Invoke(new Action(() => { Led3.Fill = new SolidColorBrush(Colors.DarkKhaki); }));
                    this.Dispatcher.Invoke(new Action(() => { Led3checkBox.IsChecked = true; }));
            }
            else
            {       this.Dispatcher.Invoke(new Action(() => { Led3.Fill = new SolidColorBrush(Colors.Yellow); }));
                    this.Dispatcher.Invoke(new Action(() => { Led3checkBox.IsChecked = false; }));
            }

            if ((dataValue & DDS.LED4) != 0) //Write PORTD 15th bit (LED4) on Led4checkBox
            {    this.Dispatcher.Invoke(new Action(() => { Led4.Fill = new SolidColorBrush(Colors.DarkRed); }));
                 this.Dispatcher.Invoke(new Action(() => { Led4checkBox.IsChecked = true; }));
            }
            else
            {    this.Dispatcher.Invoke(new Action(() => { Led4.Fill = new SolidColorBrush(Colors.Red); }));
                 this.Dispatcher.Invoke(new Action(() => { Led4checkBox.IsChecked = false; }));
            }

            // GBiasLed uses the same colour pair as LED3, so the two look alike when in the same
            // state.
            if ((dataValue & DDS.GBIAS_iSA) != 0) //Write PORTD 11th bit (GBiasLed) on GBiascheckBox
            {      this.Dispatcher.Invoke(new Action(() => { GBiasLed.Fill = new SolidColorBrush(Colors.DarkKhaki); }));
                   this.Dispatcher.Invoke(new Action(() => { GBiascheckBox.IsChecked = true; }));
            }
            else
            { 
                   this.Dispatcher.Invoke(new Action(() => { GBiasLed.Fill = new SolidColorBrush(Colors.Yellow); }));
                   this.Dispatcher.Invoke(new Action(() => { GBiascheckBox.IsChecked = false; }));
            }
            
            // These masks are literals rather than DDS constants: 0x0001, 0x0002, 0x0004 and
            // 0x0008 are bits 0 to 3. For a word of 0x0005, IO0 and IO2 are checked and IO1 and
            // IO3 cleared.
            if ((dataValue & 0x0001) != 0) //Write PORTD 0st bit (IO0) on IO0checkBox
            { this.Dispatcher.Invoke(new Action(() => { IO0checkBox.IsChecked = true; })); }
            else
            { this.Dispatcher.Invoke(new Action(() => { IO0checkBox.IsChecked = false; })); }

            // Bit 1 alone: a word of 0x0002 checks IO1 and leaves the other IO boxes to their own
            // tests.
            if ((dataValue & 0x0002) != 0) //Write PORTD 1st bit (IO1) on IO1checkBox
            { this.Dispatcher.Invoke(new Action(() => { IO1checkBox.IsChecked = true; })); }
            else
            { this.Dispatcher.Invoke(new Action(() => { IO1checkBox.IsChecked = false; })); }

            if ((dataValue & 0x0004) != 0) //Write PORTD 2nd bit (IO2) on IO2checkBox
            { this.Dispatcher.Invoke(new Action(() => { IO2checkBox.IsChecked = true; })); }
            else
            { this.Dispatcher.Invoke(new Action(() => { IO2checkBox.IsChecked = false; })); }

            // Bit 3 is the highest IO bit tested; port D bits 4 and up are read only through the
            // DDS masks above.
            if ((dataValue & 0x0008) != 0) //Write PORTD 3rd bit (IO3) on IO3checkBox
            { this.Dispatcher.Invoke(new Action(() => { IO3checkBox.IsChecked = true; })); }
            else
            { this.Dispatcher.Invoke(new Action(() => { IO3checkBox.IsChecked = false; })); }
        }
   }
}
