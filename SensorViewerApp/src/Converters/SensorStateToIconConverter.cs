/*
 * Maps each of the seven named SensorState values to its own one-character string for one-way
 * bindings. The characters lie in the Unicode private use area, so they render as icons only in a
 * font that defines them. Input that is not a SensorState gives null. Unnamed numeric states
 * throw.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using PelteRex.CommonResources;

namespace SensorViewer.App.Converters
{
    public class SensorStateToIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var sState = value as SensorState?;
            if (sState == null)
            {
                return null;
            }

            switch (sState.Value)
            {
                case SensorState.Ok:
                    return "\uE914";
                case SensorState.Error:
                    return "\uE911";
                case SensorState.Warning:
                    return "\uE94D";
                case SensorState.Disabled:
                    return "\uE950";
                case SensorState.CouldNotInitialize:
                    return "\uE9FA";
                case SensorState.NotSupported:
                    return "\uE908";
                case SensorState.Unknown:
                    return "\uE913";
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
