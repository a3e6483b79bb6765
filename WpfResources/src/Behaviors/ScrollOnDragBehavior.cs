/*
 * Auto-scrolls a ScrollViewer while something is dragged over it. Each PreviewDragOver with the
 * pointer inside an edge band moves the offset by a fixed step. Because drag-over events keep
 * arriving, holding the pointer there keeps scrolling. Each axis is checked only while its
 * scrollbar is currently visible.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace WpfResources.Behaviors
{
    /// <summary>
    ///     Adds the ability to scroll a listbox when dragging an item to the
    ///     edges.
    /// </summary>
    public class ScrollOnDragBehavior : Behavior<ScrollViewer>
    {
        /// <summary>
        /// Width, in device-independent pixels, of the band along each edge that triggers
        /// scrolling.
        /// </summary>
        private const int EDGE_SIZE = 50;

        /// <summary>
        /// Offset change per drag-over event. Example: in a viewer 300 high, Y 260 is in the bottom
        /// band (at least 250), so the view scrolls down by 4.
        /// </summary>
        private const int SCROLL_STEP = 4;


        protected override void OnAttached()
        {
            AssociatedObject.PreviewDragOver += DragOver;
            base.OnAttached();
        }

        protected override void OnDetaching()
        {
            AssociatedObject.PreviewDragOver -= DragOver;
            base.OnDetaching();
        }

        private void DragOver(object sender, DragEventArgs e)
        {
            if (AssociatedObject.ComputedHorizontalScrollBarVisibility == Visibility.Visible)
            {
                var x = e.GetPosition(AssociatedObject).X;
                if (x <= EDGE_SIZE)
                {
                    AssociatedObject.ScrollToHorizontalOffset(AssociatedObject.HorizontalOffset - SCROLL_STEP);
                }
                else if (x >= AssociatedObject.ActualWidth - EDGE_SIZE)
                {
                    AssociatedObject.ScrollToHorizontalOffset(AssociatedObject.HorizontalOffset + SCROLL_STEP);
                }
            }

            if (AssociatedObject.ComputedVerticalScrollBarVisibility == Visibility.Visible)
            {
                var y = e.GetPosition(AssociatedObject).Y;
                if (y <= EDGE_SIZE)
                {
                    AssociatedObject.ScrollToVerticalOffset(AssociatedObject.VerticalOffset - SCROLL_STEP);
                }
                else if (y >= AssociatedObject.ActualHeight - EDGE_SIZE)
                {
                    AssociatedObject.ScrollToVerticalOffset(AssociatedObject.VerticalOffset + SCROLL_STEP);
                }
            }

        }
    }
}
