using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace WpfResources.Behaviors
{
    /// <summary>
    ///     Adds some nice size behavior to a list view.
    /// 
    ///     The last column in the ListView will always take the remaining
    ///     width (not including a scrollbar if there is one).
    /// 
    ///     This allows the text value in the last column to scroll to the 
    ///     full width of the list-view.
    /// </summary>
    public class StretchGridColumnBehavior : Behavior<ListView>
    {
        /// <summary>
        /// Space left for the vertical scrollbar, so the last column does not overflow the list.
        /// </summary>
        private const int RIGHT_MARGIN = 25;

        protected override void OnAttached()
        {

            base.OnAttached();

            AssociatedObject.SizeChanged += SizeChanged;
            AssociatedObject.PreviewMouseLeftButtonUp += MouseEvent;
            AssociatedObject.PreviewMouseMove += MouseEvent;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            AssociatedObject.SizeChanged -= SizeChanged;
            AssociatedObject.PreviewMouseLeftButtonUp -= MouseEvent;
            AssociatedObject.PreviewMouseMove -= MouseEvent;
        }

        private void MouseEvent(object sender, MouseEventArgs e)
        {
            Update();
        }

        private void SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Update();
        }

        /// <summary>
        /// Runs on resize and on mouse moves and release, so dragging a column header re-stretches
        /// the last column at once.
        /// </summary>
        private void Update()
        {
            var gridView = AssociatedObject.View as GridView;
            if (gridView == null)
            {
                return;
            }

            var gridViewColumnCollection = gridView.Columns;
            // Last width = list width − RIGHT_MARGIN − other columns. E.g. 500 wide, others 200
            // and 150: 500 − 25 − 350 = 125. Clamped to 0 when the other columns overflow.
            var sumOfWidths = gridViewColumnCollection.Take(gridViewColumnCollection.Count - 1).Sum(c => c.ActualWidth);
            var lastColumnWidth = AssociatedObject.ActualWidth - RIGHT_MARGIN - sumOfWidths;
            gridViewColumnCollection.Last().Width = System.Math.Max(lastColumnWidth, 0);
        }
    }
}
