using System;
using System.Linq;
using System.Windows.Data;
using System.Globalization;

namespace iHHSApplication
{
    //Need to convert values read out of the iHHS to meaningful numbers
    //Use a Multi-Value converter
    //The input is the value of each ADCx_x by itself, then bound to the entire ADC array
    //The parameter is the unit, for example mV so that the ADC output can be interpreted correctly

    public class AdcConverter : IMultiValueConverter
    {
        /// <summary>
        /// parameter must not be null while scaling is on. Parsing and formatting use the thread's
        /// culture, not the culture argument.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            double reading;
            // If parsing fails reading stays 0, so unreadable input shows as zero; Math.Round then
            // rounds halves to even, 2.5 giving 2.
            double.TryParse(values[0].ToString(), System.Globalization.NumberStyles.Any, null, out reading);
            reading = Math.Round(reading, 0);

            // values[1] must be a boxed bool, the scaling switch; anything else throws on the
            // cast. False shows the rounded raw count in hex.
            if ((bool)values[1])
            {
                // Full scale 4095 gives 9000.0mV; 2048 gives 4501.1mV.
                if (parameter.ToString() == "mV") //multiply by 3000 and by 3 for the voltage divider, divide by 4095
                {
                    // VRef = 3.0 mV = ADC6=3000; VDD/3 = ADC7
                    reading = 3000 * reading * 3 / 4095;
                    return reading.ToString("F1") + "mV";
                }
                if (parameter.ToString() == "V") //multiply by 10 and by 3.3, divide by 4095
                {
                    //VRef = 10.0 V = ADC6=3300; VDD/3 = ADC7
                    reading = 10 * reading * 3.3 / 4095;
                    return reading.ToString("F2") + "V";
                }
                if (parameter.ToString() == "%") //divide by 4095
                {
                    //VRef = 100.0% = ADC6=4095
                    reading = 100 * reading / 4095;
                    return reading.ToString("F2") + "%";
                }
                if (parameter.ToString() == "9A") //multiply by 36A full-scale range
                {
                    //VRef = 36.0 A = ADC6=4095
                    reading = 36 * reading / 4095;
                    return reading.ToString("F2") + "A";
                }
                if (parameter.ToString() == "6A")
                {
                    //VRef = 5.538 A = ADC6=4095
                    reading = 5.538461538461538 * reading / 4095;
                    return reading.ToString("F2") + "A";
                }
                if (parameter.ToString() == "30V") //multiply by 30V full-scale range
                {
                    //VRef = 30 V = ADC6=4095
                    reading = 30 * reading / 4095;
                    return reading.ToString("F2") + "V";
                }
                if (parameter.ToString() == "10V") //multiply by 10V full-scale range
                {
                    //VRef = 10 V = ADC6=4095
                    reading = 10 * reading / 4095;
                    return reading.ToString("F2") + "V";
                }
                if (parameter.ToString() == "°") //40 mV/°C, factory trim := 20(C)=1612d @3.3VDD
                {
                    //VRef = 60 °C = ADC4=3263  ADC6=VDD=3280
                    reading = 20 * reading * 3.3 / 4095;
                    return reading.ToString("F1") + "°";
                }
                if (parameter.ToString() == "60°")
                {
                    reading = 60 * reading / 4095;
                    return reading.ToString("F1") + "°";
                }
                // An unknown unit shows the rounded count with no suffix.
                return reading.ToString("F0");
            }
            else
            {
                // The cast keeps the low 16 bits and X3 pads to at least three digits: 4095 gives
                // "FFFh", 10 gives "00Ah".
                return ((ushort)reading).ToString("X3") + "h";
            }
        }
        /// <summary>
        /// Display only; bindings using this converter must be one-way.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
