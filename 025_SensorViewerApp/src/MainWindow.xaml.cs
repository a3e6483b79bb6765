using SensorViewer.App.ViewModels;

namespace SensorViewer.App
{
    /// <summary>
    /// The main window: the sensor list and the status line of the main view model.
    /// </summary>
    public partial class MainWindow
    {
        public MainWindow(MainViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
