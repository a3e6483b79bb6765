/*
 * Maps a SensorState to one of four brushes for one-way XAML bindings. The brushes are dependency
 * properties on the converter, so they can be set or bound in markup. Ok uses OkBrush, Disabled
 * uses NoDataBrush and Warning uses WarningBrush. Error, CouldNotInitialize, NotSupported and
 * Unknown all share ErrorBrush.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using PelteRex.CommonResources;

namespace SensorViewer.App.Converters
{
    public class SensorStateToBrushConverter : DependencyObject, IValueConverter
    {
        /// <summary>
        /// No default is given in the metadata, so a brush that is never set yields null from
        /// Convert.
        /// </summary>
        public static readonly DependencyProperty OkBrushProperty =
            DependencyProperty.Register(nameof(OkBrush), typeof (Brush), typeof (SensorStateToBrushConverter), new PropertyMetadata());

        public static readonly DependencyProperty ErrorBrushProperty =
            DependencyProperty.Register(nameof(ErrorBrush), typeof(Brush), typeof(SensorStateToBrushConverter), new PropertyMetadata());

        public static readonly DependencyProperty NoDataBrushProperty =
            DependencyProperty.Register(nameof(NoDataBrush), typeof(Brush), typeof(SensorStateToBrushConverter), new PropertyMetadata());

        public static readonly DependencyProperty WarningBrushProperty =
            DependencyProperty.Register(nameof(WarningBrush), typeof(Brush), typeof(SensorStateToBrushConverter), new PropertyMetadata());

        public Brush OkBrush
        {
            get { return (Brush) GetValue(OkBrushProperty); }
            set { SetValue(OkBrushProperty, value); }
        }

        public Brush ErrorBrush
        {
            get { return (Brush)GetValue(ErrorBrushProperty); }
            set { SetValue(ErrorBrushProperty, value); }
        }

        public Brush NoDataBrush
        {
            get { return (Brush)GetValue(NoDataBrushProperty); }
            set { SetValue(NoDataBrushProperty, value); }
        }

        public Brush WarningBrush
        {
            get { return (Brush)GetValue(WarningBrushProperty); }
            set { SetValue(WarningBrushProperty, value); }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The nullable cast gives null for a null value and for anything that is not a boxed
            // SensorState, such as a string, so those bind to no brush.
            var sState = value as SensorState?;
            if (sState == null)
            {
                return null;
            }

            switch (sState.Value)
            {
                case SensorState.Ok:
                    return OkBrush;
                case SensorState.Disabled:
                    return NoDataBrush;
                case SensorState.Warning:
                    return WarningBrush;
                case SensorState.Error:
                case SensorState.CouldNotInitialize:
                case SensorState.NotSupported:
                case SensorState.Unknown:
                    return ErrorBrush;
                // Only reached for numeric values cast to SensorState that match none of the named
                // members.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// The mapping is many-to-one, so a brush cannot be turned back into one state.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
