/*
 * Keeps a TextBox scrolled to its end while the behavior is attached. Every text change, whether
 * typed by the user or set from code, calls ScrollToEnd, so appended lines such as log output stay
 * in view.
 */
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace WpfResources.Behaviors
{
    public class AutoScrollTextBox : Behavior<TextBox>
    {
        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.TextChanged += ScrollDown;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            AssociatedObject.TextChanged -= ScrollDown;
        }

        private void ScrollDown(object sender, TextChangedEventArgs e)
        {
            AssociatedObject.ScrollToEnd();
        }
    }
}
