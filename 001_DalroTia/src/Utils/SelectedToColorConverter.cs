/*
 * Colours items by selection state for Xamarin.Forms bindings: a boxed true gives Color.Orange.
 * False, null or any non-bool value gives Color.Black, because the is-bool check fails for null.
 */
using System;
using Xamarin.Forms;

namespace DalroTia.Utils
{
    public class SelectedToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is bool)
            {
                var bValue = (bool)value;
                if (bValue == true)
                    return Color.Orange;
                else
                    return Color.Black;
            }
            return Color.Black;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
