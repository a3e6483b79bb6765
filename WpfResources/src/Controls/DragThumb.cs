/*
 * A Thumb that starts a drag-and-drop of DraggedObject as soon as it is dragged. Each DragDelta
 * calls DoDragDrop with the object stored under type T as the data format.
 * DraggableItemsControl<T> reads that same format on drop.
 */
using System.Windows;
using System.Windows.Controls.Primitives;

namespace WpfResources.Controls
{
    public class DragThumb<T> : Thumb where T : class
    {
        public static readonly DependencyProperty DraggedObjectProperty =
           DependencyProperty.Register("DraggedObject", typeof(T), typeof(DragThumb<T>));

        public T DraggedObject
        {
            get { return (T)GetValue(DraggedObjectProperty); }
            set { SetValue(DraggedObjectProperty, value); }
        }

        public DragThumb()
        {
            DragDelta += OnDragDelta;
        }

        private void OnDragDelta(object sender, DragDeltaEventArgs args)
        {
            if (DraggedObject != null)
            {
                DragDrop.DoDragDrop(this, new DataObject(typeof(T), DraggedObject), DragDropEffects.Move);
            }

            args.Handled = true;
        }
    }
}
