/*
 * A header control that holds a title string and a UIElement slot for buttons. Pressing the left
 * mouse button on it lets the user drag the window that hosts it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace WpfResources.Controls
{
    /// <summary>
    ///     Interaction logic for WindowHeader.xaml
    /// </summary>
    public partial class WindowHeader : UserControl
    {
        public static readonly DependencyProperty PageTitleProperty = DependencyProperty.Register(
            "PageTitle", typeof(string), typeof(WindowHeader), new FrameworkPropertyMetadata());

        public static readonly DependencyProperty ButtonsProperty = DependencyProperty.Register(
            "Buttons", typeof(UIElement), typeof(WindowHeader), new PropertyMetadata());

        public WindowHeader()
        {
            InitializeComponent();
        }

        public string PageTitle
        {
            get { return (string)GetValue(PageTitleProperty); }
            set { SetValue(PageTitleProperty, value); }
        }

        public UIElement Buttons
        {
            get { return (UIElement)GetValue(ButtonsProperty); }
            set { SetValue(ButtonsProperty, value); }
        }

        /// <summary>
        /// Window.GetWindow gives null when the control is not hosted in a window, so dragging is
        /// skipped then. DragMove needs the left button held down, hence that check.
        /// </summary>
        private void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            var window = Window.GetWindow(this);
            if (e.LeftButton == MouseButtonState.Pressed && window != null)
            {
                window.DragMove();
            }
        }
    }
}
