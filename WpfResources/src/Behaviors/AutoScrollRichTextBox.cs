/*
 * Keeps a RichTextBox scrolled to its end while the behavior is attached. Every text change,
 * whether typed by the user or set from code, calls ScrollToEnd, so the newest content stays in
 * view.
 */
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace WpfResources.Behaviors
{
    public class AutoScrollRichTextBox : Behavior<RichTextBox>
    {
        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.TextChanged += Scroll;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            AssociatedObject.TextChanged -= Scroll;
        }

        private void Scroll(object sender, TextChangedEventArgs e)
        {
            AssociatedObject.ScrollToEnd();
        }
    }
}
