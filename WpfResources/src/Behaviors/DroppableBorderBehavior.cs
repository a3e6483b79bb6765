/*
 * Shows a drop marker on a Border during drag-and-drop. A bar BarThickness pixels wide appears on
 * the edge nearer the pointer, on the axis chosen by DropOrientation. The bar is made by moving
 * thickness between Padding and BorderThickness, so the content does not shift. At rest both edges
 * on that axis carry padding; while dragging, one edge's padding becomes border. DragEnter and
 * DragOver pick the edge again on every move, and DragLeave and Drop restore the rest state.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace WpfResources.Behaviors
{
    public class DroppableBorderBehavior : Behavior<Border>
    {
        /// <summary>
        /// Defaults to 3. Changing it while the behavior is attached reapplies the rest-state
        /// padding right away.
        /// </summary>
        public static readonly DependencyProperty BarThicknessProperty = DependencyProperty.Register(
            "BarThickness", typeof (uint), typeof (DroppableBorderBehavior), new UIPropertyMetadata(3u, PropertyChangedCallback));

        private static void PropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var thickness = (uint) dependencyPropertyChangedEventArgs.NewValue;

            var behavior = (DroppableBorderBehavior) dependencyObject;
            // Before attaching there is no Border to update; OnAttached applies the padding at
            // that point.
            if (behavior.AssociatedObject != null)
                behavior.AssociatedObject.Padding = GetBarThickness(thickness, BorderVisibility.Both, behavior.DropOrientation);
        }

        public WpfResources.Enums.DropOrientation DropOrientation { get; set; }

        public uint BarThickness
        {
            get { return (uint)GetValue(BarThicknessProperty); }
            set { SetValue(BarThicknessProperty, value); }
        }

        private Thickness GetBarThickness(uint thickness, BorderVisibility borderVisibility)
        {
            return GetBarThickness(thickness, borderVisibility, DropOrientation);
        }

        /// <summary>
        /// Maps flags to edges. For Horizontal, First is Left and Second is Right; for Vertical,
        /// First is Top and Second is Bottom. All other edges get 0. Example: thickness 3,
        /// Vertical, Second gives Thickness(0,0,0,3).
        /// </summary>
        private static Thickness GetBarThickness(uint thickness, BorderVisibility borderVisibility, WpfResources.Enums.DropOrientation orientation)
        {
            return new Thickness(

                orientation.Equals(WpfResources.Enums.DropOrientation.Horizontal) && borderVisibility.HasFlag(BorderVisibility.First) ? thickness : 0,
                orientation.Equals(WpfResources.Enums.DropOrientation.Vertical) && borderVisibility.HasFlag(BorderVisibility.First) ? thickness : 0,
                orientation.Equals(WpfResources.Enums.DropOrientation.Horizontal) && borderVisibility.HasFlag(BorderVisibility.Second) ? thickness : 0,
                orientation.Equals(WpfResources.Enums.DropOrientation.Vertical) && borderVisibility.HasFlag(BorderVisibility.Second) ? thickness : 0);
        }

        protected override void OnAttached()
        {
            AssociatedObject.DragOver += DragUpdate;
            AssociatedObject.DragEnter += DragUpdate;
            AssociatedObject.DragLeave += DragClear;
            AssociatedObject.Drop += DragClear;
            AssociatedObject.Padding = GetBarThickness(BarThickness, BorderVisibility.Both);

            base.OnAttached();
        }

        protected override void OnDetaching()
        {
            AssociatedObject.DragOver -= DragUpdate;
            AssociatedObject.DragEnter -= DragUpdate;
            AssociatedObject.DragLeave -= DragClear;
            AssociatedObject.Drop -= DragClear;

            base.OnDetaching();
        }

        private void DragClear(object sender, DragEventArgs e)
        {
            AssociatedObject.BorderThickness = new Thickness(0);
            AssociatedObject.Padding = GetBarThickness(BarThickness, BorderVisibility.Both);
        }

        private void DragUpdate(object sender, DragEventArgs e)
        {
            // The pointer is in the first half when it is left of half the width for Horizontal,
            // or above half the height for Vertical. Then the bar goes on the First edge, and
            // padding is kept only on the Second edge. Example: width 200, X 80, Horizontal gives
            // a 3-wide border on the left and 3 of padding on the right.
            if (e.GetPosition(AssociatedObject).X < (AssociatedObject.ActualWidth / 2) && DropOrientation == WpfResources.Enums.DropOrientation.Horizontal
                || e.GetPosition(AssociatedObject).Y < (AssociatedObject.ActualHeight / 2) && DropOrientation == WpfResources.Enums.DropOrientation.Vertical)
            {
                AssociatedObject.BorderThickness = GetBarThickness(BarThickness, BorderVisibility.First);
                AssociatedObject.Padding = GetBarThickness(BarThickness, BorderVisibility.Second);
            }
            else
            {
                AssociatedObject.BorderThickness = GetBarThickness(BarThickness, BorderVisibility.Second);
                AssociatedObject.Padding = GetBarThickness(BarThickness, BorderVisibility.First);
            }

            // Marked handled so the elements that contain this one do not also react to this drag
            // position.
            e.Handled = true;
        }
    }
}
