/*
 * About window code-behind: a routed command closes it, and pressing the left mouse button drags
 * it.
 */
using System.Windows;
using System.Windows.Input;

namespace SensorViewer.App.Views
{
    /// <summary>
    /// Interaction logic for AboutWindow.xaml
    /// </summary>
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            InitializeComponent();
		}

		private void CloseCommandHandler(object sender, ExecutedRoutedEventArgs e)
		{
			Close();
		}

		private void StartDrag(object sender, MouseButtonEventArgs e)
		{
			// DragMove throws unless the left button is down, so the check must come first.
			if (e.LeftButton == MouseButtonState.Pressed)
			{
				DragMove();
			}
		}
	}
}
