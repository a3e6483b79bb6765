using System.Windows;
using SensorViewer.App.ViewModels;
using SensorViewer.App.Views;

namespace SensorViewer.App
{
    /// <summary>
    /// The main window: the view models' commands in its menu, the sensor list, the selected
    /// sensors with their commands and plots, the event log and the status line.
    /// </summary>
    public partial class MainWindow
    {
        private readonly MainViewModel _viewModel;

        public MainWindow(MainViewModel viewModel)
        {
            InitializeComponent();
            _viewModel = viewModel;
            DataContext = viewModel;
            // The log messages, Save logs and Clear logs act on the event log's blocks.
            viewModel.LogParagraphs = settings.logDoc.Blocks;
        }

        private void OpenAboutWindow(object sender, RoutedEventArgs e)
        {
            new AboutWindow { DataContext = _viewModel.AboutWindowViewModel, Owner = this }.ShowDialog();
        }
    }
}
