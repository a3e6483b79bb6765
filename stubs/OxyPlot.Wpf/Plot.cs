// Stand-in for OxyPlot.Wpf.Plot, Axis, Series and LineSeries (OxyPlot's WPF control, not served
// here): compile-only, for 025's plot view. The plot keeps its axes, series and colours; drawing is
// not done (WPF does not run under Mono).
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://oxyplot.org/wpf", "OxyPlot.Wpf")]

namespace OxyPlot.Wpf
{
    public class Plot : Control
    {
        public Plot()
        {
            Axes = new ObservableCollection<Axis>();
            Series = new ObservableCollection<Series>();
            DefaultColors = new List<Color> { Colors.Blue, Colors.Red, Colors.Green, Colors.Orange, Colors.Purple, Colors.Brown };
        }

        public ObservableCollection<Axis> Axes { get; private set; }
        public ObservableCollection<Series> Series { get; private set; }
        public IList<Color> DefaultColors { get; set; }

        public void InvalidatePlot(bool updateData)
        {
        }
    }

    public class Axis : FrameworkElement
    {
        public OxyPlot.Axes.Axis InternalAxis { get; protected set; }
    }

    public abstract class Series : ItemsControl
    {
        public string Title { get; set; }
    }

    public class LineSeries : Series
    {
        public LineStyle LineStyle { get; set; }
        public MarkerType MarkerType { get; set; }
        public Color Color { get; set; }
    }
}
