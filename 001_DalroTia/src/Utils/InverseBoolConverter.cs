/*
 * Negates a bool in both binding directions, so a view can react when a flag is false; a non-bool
 * or null value fails the cast.
 */
using System;
using System.Globalization;
using Xamarin.Forms;


namespace DalroTia.Utils
{
    public class InverseBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }
    }
}
