/*
 * Turns a collection of LineViewModel items into OxyPlot line series on the attached Plot. When
 * the bound ListOfLines value is replaced, the plot's series are cleared and rebuilt. Each line
 * gets its VisibleData as points, a title cut to 15 characters and the next color from the plot's
 * default palette. Its visibility is bound both ways to the line's IsVisible. The palette position
 * is kept in the behavior instance, so colors go on cycling across rebuilds instead of starting
 * over.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interactivity;
using OxyPlot.Wpf;
using SensorViewer.Common.ViewModels;

namespace SensorViewer.App.Behaviors
{
    public class AddListPointsBehavior : Behavior<Plot>
    {
        private const int MAX_LENGHT_OF_TITLE = 15;
        /// <summary>
        /// Count of colors handed out so far; it is only ever read modulo the palette size and
        /// never reset.
        /// </summary>
        private int _color;

        /// <summary>
        /// OnSeriesChanged runs only when the property gets a different value, so adding items to
        /// the same collection instance does not rebuild the series.
        /// </summary>
        public static readonly DependencyProperty ListOfLinesProperty =
            DependencyProperty.Register(nameof(ListOfLines), typeof(IEnumerable<LineViewModel>), typeof(AddListPointsBehavior),
                new FrameworkPropertyMetadata(null, OnSeriesChanged));


        public IEnumerable<LineViewModel> ListOfLines
        {
            get { return (IEnumerable<LineViewModel>) GetValue(ListOfLinesProperty); }
            set { SetValue(ListOfLinesProperty, value); }
        }

        private static void OnSeriesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var behavior = (AddListPointsBehavior) d;
            var plot = behavior.AssociatedObject;

            var allSeries = (IEnumerable<LineViewModel>) e.NewValue;

            // A null value leaves the current series on the plot untouched.
            if (allSeries == null)
            {
                return;
            }

            plot.Series.Clear();
            foreach (var series in allSeries)
            {
                // A 20-character LineName becomes its first 15 characters; a 10-character name is
                // kept whole.
                var lineSeries = new LineSeries
                {
                    ItemsSource = series.VisibleData,
                    LineStyle = OxyPlot.LineStyle.Automatic,
                    Title = series.LineName.Substring(0, series.LineName.Length > MAX_LENGHT_OF_TITLE ? MAX_LENGHT_OF_TITLE : series.LineName.Length),
                    MarkerType = OxyPlot.MarkerType.None,
                    Color = GetNextColor(plot, behavior)
                };

                // TwoWay means hiding the series writes back to IsVisible, which becomes true only
                // for Visible.
                var binding = new Binding
                {
                    Converter = new BooleanToVisibilityConverter(),
                    Source = series,
                    Path = new PropertyPath(nameof(series.IsVisible)),
                    Mode = BindingMode.TwoWay
                };

                lineSeries.SetBinding(UIElement.VisibilityProperty, binding);
                plot.Series.Add(lineSeries);
            }
            // Passing true makes OxyPlot reread the ItemsSource data before redrawing.
            plot.InvalidatePlot(true);
        }

        private static System.Windows.Media.Color GetNextColor(Plot plot, AddListPointsBehavior behavior)
        {
            var list = plot.DefaultColors;
            // Post-increment on the shared counter: with a 3-color palette, successive calls use
            // indices 0, 1, 2, 0.
            return list[behavior._color++ % list.Count];
        }

    }
}
