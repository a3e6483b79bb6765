/*
 * Passes mouse-wheel input from a DataGrid up to its logical parent, so an enclosing scroll
 * container can scroll too. On each PreviewMouseWheel, a new MouseWheel event with the same
 * device, timestamp and delta is raised on the parent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace WpfResources.Behaviors
{
    public class NotSwallowingScrollDataGrid : Behavior<DataGrid>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.PreviewMouseWheel += MouseWheel;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.PreviewMouseWheel -= MouseWheel;
        }

        private void MouseWheel(object sender, MouseWheelEventArgs e)
        {
            var eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta) {RoutedEvent = Mouse.MouseWheelEvent};
            // Only a UIElement parent can take the event; otherwise nothing is forwarded. The
            // original event is not marked handled, so the grid still receives it as well.
            var parent = AssociatedObject.Parent as UIElement;
            if (parent == null)
            {
                return;
            }

            parent.RaiseEvent(eventArg);
        }
    }
}
