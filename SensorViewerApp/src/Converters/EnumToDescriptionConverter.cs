/*
 * Shows an ApiType value as the text returned by GetDescriptionOrDefault. Any value whose string
 * does not parse as an ApiType is returned as its plain ToString() text, and converting back is
 * not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using PelteRex.CommonResources;
using SensorViewer.Common.Enums;

namespace SensorViewer.App.Converters
{
    public class EnumToDescriptionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ApiType enumValue;
            if (!Enum.TryParse(value.ToString(), out enumValue))
            {
                return value.ToString();
            }

            return enumValue.GetDescriptionOrDefault();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
