/*
 * Wires a PlotControl to whatever PlotViewModel becomes its DataContext. It attaches an
 * AddListPointsBehavior to the plot with ListOfLines bound to ListOfData. Axis views are reset
 * when the view model raises ResetChartEvaluation or the button is clicked.
 */
using System.Windows;
using System.Windows.Data;
using SensorViewer.App.Behaviors;
using SensorViewer.Common.ViewModels;

namespace SensorViewer.App.Views
{
    public partial class PlotControl
    {
        public PlotControl()
        {
            InitializeComponent();
            DataContextChanged += Target;
        }

        private void Target(object sender, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            // Contexts that are not a PlotViewModel, including null, are ignored and leave earlier
            // wiring in place.
            var viewModel = dependencyPropertyChangedEventArgs.NewValue as PlotViewModel;
            if (viewModel == null)
            {
                return;
            }

            // Each new PlotViewModel context adds another subscription and another attached
            // behavior.
            viewModel.ResetChartEvaluation += VmOnResetChartEvaluation;

            // The plot's lines follow the view model's, rebuilt whenever it makes new ones.
            var lines = new AddListPointsBehavior();
            lines.Attach(plot);
            BindingOperations.SetBinding(lines, AddListPointsBehavior.ListOfLinesProperty, new Binding(nameof(PlotViewModel.ListOfData)) { Source = viewModel });
        }
        
        private void VmOnResetChartEvaluation(object sender, System.EventArgs eventArgs)
        {
            ResetChartEvaluation();
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            ResetChartEvaluation();
        }

        private void ResetChartEvaluation()
        {
            // OxyPlot's Axis.Reset drops the user's zoom and pan on each axis.
            foreach (var axisValueRange in plot.Axes)
            {
                axisValueRange.InternalAxis.Reset();
            }
        }
    }
}
