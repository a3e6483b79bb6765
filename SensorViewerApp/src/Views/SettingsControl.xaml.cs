/*
 * Settings control code-behind; it only loads the XAML-defined content.
 */
namespace SensorViewer.App.Views
{
    public partial class SettingsControl
    {
        public SettingsControl()
        {
            InitializeComponent();
        }
    }
}
