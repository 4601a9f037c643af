/*
 * Turns a numeric binding value into true when it is above zero, so 3 gives true and 0 or -1 gives
 * false. Binding is one-way only.
 */
using System;
using System.Windows.Data;
namespace Launchpad.Converters
{
    public class IntToBoolConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // ChangeType throws for null or for values that cannot convert to int.
            var intValue = (int)System.Convert.ChangeType(value, typeof(int));
            return intValue > 0;

        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
