/*
 * Maps a bool to Visibility the inverted way: false shows the element and true collapses it. Input
 * that is not a bool, including null, goes to the catch block and also gives Collapsed.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace WpfResources.Converters
{
    public class NegatedBoolToVisibilityConverter : IValueConverter
    {
        private ValueConverterCollection _converters;

        public ValueConverterCollection Converters => _converters ?? (_converters = new ValueConverterCollection());


        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // The unboxing cast throws for null or non-bool values, which sends them to the
                // catch block.
                var convertedValue = !(bool)value;

                return convertedValue ? Visibility.Visible : Visibility.Collapsed;
            }
            catch
            {
                // Quell the message sink spam at debug time.
                return Visibility.Collapsed;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public sealed class ValueConverterCollection : System.Collections.ObjectModel.Collection<IValueConverter>
    {
    }
}
