/*
 * A wrap panel that stretches its items on each measure pass so they fill the available width
 * (horizontal) or height (vertical). It measures the children that are not collapsed and drops
 * those with zero extent along the orientation. It then sets WrapPanel's ItemWidth or ItemHeight
 * and lets the base measure lay out with that size.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace WpfResources.Controls
{
    public class StretchedWrapPanel : WrapPanel
    {
        static StretchedWrapPanel()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof (StretchedWrapPanel),
                new FrameworkPropertyMetadata(typeof (StretchedWrapPanel)));
        }

        protected override Size MeasureOverride(Size constraint)
        {
            // keep track of the children sizes
            var childSizeArray = InternalChildren.Cast<UIElement>()
                .Where(e => e.Visibility != Visibility.Collapsed)
                .Select(child =>
                {
                    // Measured against the full constraint rather than the item size, so
                    // DesiredSize gives each child's natural size.
                    child.Measure(constraint);
                    return child.DesiredSize;
                })
                .Where(s => Orientation == Orientation.Horizontal ? s.Width > 0 : s.Height > 0)
                .ToArray();

            if (!childSizeArray.Any())
            {
                // With no child left to size, ItemWidth and ItemHeight keep whatever values they
                // already had.
                return base.MeasureOverride(constraint);
            }

            var maxDesiredHeight = childSizeArray.Max(s => s.Height);
            var maxDesiredWidth = childSizeArray.Max(s => s.Width);

            switch (Orientation)
            {
                    // Set the item width proportional to the number of items and the available width
                case Orientation.Horizontal:
                    // With unbounded width, each item gets the widest child plus 20. Otherwise it
                    // takes the larger of two widths: an equal share of the width per child, and
                    // the column width that fits the widest child. For example, at width 300 with
                    // widest 70, four children give max(75, 300/4) = 75, while two give max(150,
                    // 75) = 150 and fill the row.
                    ItemWidth = double.IsInfinity(constraint.Width)
                        ? maxDesiredWidth + 20
                        : Math.Max(constraint.Width/Math.Max(1, childSizeArray.Length),
                            constraint.Width/Math.Max(1, (int) (constraint.Width/maxDesiredWidth)));

                    break;
                    // Set the item height proportional to the number of items and the available height
                case Orientation.Vertical:
                    // Same rule as the horizontal case, applied to height.
                    ItemHeight = double.IsInfinity(constraint.Height)
                        ? maxDesiredHeight + 20
                        : Math.Max(constraint.Height/Math.Max(1, childSizeArray.Length),
                            constraint.Height/Math.Max(1, (int) (constraint.Height/maxDesiredHeight)));

                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return base.MeasureOverride(constraint);
        }
    }
}
