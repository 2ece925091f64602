using System;
using System.Globalization;
using System.Windows.Data;

namespace ProjectExplorer.FCO
{
    /// <summary>
    /// Shows int values as uppercase hex with a 0x prefix, e.g. 255 as "0xFF", and parses such text
    /// back.
    /// </summary>
    public class IntToHexConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is int)
            {
                return String.Format("0x{0:X}", (int)value);
            }

            return "error";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // The first two characters are dropped whatever they are, so input must carry the
                // 0x prefix; "0xFF" gives 255.
                string myStr = ((string)value).Remove(0, 2);
                return int.Parse(myStr, NumberStyles.AllowHexSpecifier);
            }
            catch (Exception ex)
            {
                // Any text that cannot be parsed, including null or short input, is a conversion
                // error: the bound value is left as it is.
                return System.Windows.DependencyProperty.UnsetValue;
            }
        }
    }
}
