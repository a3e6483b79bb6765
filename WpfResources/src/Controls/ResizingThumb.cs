/*
 * A GridSplitter used to resize whatever ResizedControl refers to, by dragging horizontally. A
 * DataGridColumn gets its actual width plus the drag change. A FrameworkElement gets its width
 * plus the change, clamped to its MinWidth and MaxWidth.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace WpfResources.Controls
{
    /// <summary>
    ///     Use to resize an FrameworkElement or DataGridColumn.
    /// </summary>
    public class ResizingThumb : GridSplitter
    {
        static ResizingThumb()
        {
            ResizedControlProperty = DependencyProperty.Register(
                "ResizedControl", typeof(object), typeof(ResizingThumb), new PropertyMetadata(null));

            DefaultStyleKeyProperty.OverrideMetadata(typeof(ResizingThumb), new FrameworkPropertyMetadata(typeof(ResizingThumb)));
        }

        public ResizingThumb()
        {
            DragDelta += ThumbDragged;
        }

        private void ThumbDragged(object sender, DragDeltaEventArgs e)
        {
            var dataGridColumn = ResizedControl as DataGridColumn;
            if (dataGridColumn != null)
            {
                // DataGridColumn is not a FrameworkElement, so it needs its own branch. This
                // branch applies no clamping and does not mark the event handled.
                dataGridColumn.Width = dataGridColumn.ActualWidth + e.HorizontalChange;
                return;
            }

            var control = ResizedControl as FrameworkElement;
            if (control == null)
            {
                return;
            }

            // NaN limits count as unbounded, and an unset (NaN) Width falls back to the rendered
            // width. Example: Width NaN, ActualWidth 200, change -30 and MinWidth 180 give
            // Max(170, 180) = 180.
            var maxWidth = double.IsNaN(control.MaxWidth) ? double.MaxValue : control.MaxWidth;
            var minWidth = double.IsNaN(control.MinWidth) ? 0.0 : control.MinWidth;
            var currentWidth = double.IsNaN(control.Width) ? control.ActualWidth : control.Width;
            control.Width = Math.Min(Math.Max(currentWidth + e.HorizontalChange, minWidth), maxWidth);

            e.Handled = true;
        }

        public static readonly DependencyProperty ResizedControlProperty;
        public object ResizedControl
        {
            get { return GetValue(ResizedControlProperty); }
            set { SetValue(ResizedControlProperty, value); }
        }
    }
}
