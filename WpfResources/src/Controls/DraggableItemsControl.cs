/*
 * Reorders an ItemsControl's items by drag-and-drop. On drop it finds the item container under the
 * pointer and reads the dragged T from the drop data. It then moves that item inside the
 * ObservableCollection behind ItemsSource, before or after the target depending on which half of
 * the target the pointer is in along DropOrientation. Nothing moves unless ItemsSource is, or is a
 * CollectionView over, an ObservableCollection<T> that holds the dragged item.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using WpfResources.Enums;

namespace WpfResources.Controls
{
    public class DraggableItemsControl<T> : ItemsControl where T : class
    {
        public DropOrientation DropOrientation { get; set; }

        /// <summary>
        /// Takes the collection directly, or the source of a CollectionView over it. Any other
        /// source gives null, which turns off reordering.
        /// </summary>
        public ObservableCollection<T> ItemSourceCollection
        {
            get
            {
                var source = this.ItemsSource as ObservableCollection<T>;

                if (source != null)
                {
                    return source;
                }

                var cw = ItemsSource as CollectionView;
                if (cw != null)
                {
                    return cw.SourceCollection as ObservableCollection<T>;
                }

                return null;
            }
        }

        protected override void OnDrop(DragEventArgs e)
        {
            try
            {
                if (ItemSourceCollection == null)
                {
                    return;
                }

                var dependencyObject = e.OriginalSource as DependencyObject;
                if (dependencyObject == null)
                {
                    return;
                }

                // The container of the element hit by the drop; only ContentPresenter containers
                // are accepted.
                var item = ContainerFromElement(dependencyObject) as ContentPresenter;

                if (item == null)
                {
                    return;
                }

                var sourceItem = e.Data.GetData(typeof(T)) as T;
                var targetItem = item.Content as T;

                var shouldDropAtStart = e.GetPosition(item).X < (item.ActualWidth / 2) && DropOrientation == DropOrientation.Horizontal
                                        || e.GetPosition(item).Y < (item.ActualHeight / 2) && DropOrientation == DropOrientation.Vertical;

                if (sourceItem == null)
                {
                    return;
                }

                var sourceIndex = ItemSourceCollection.IndexOf(sourceItem);
                var targetIndex = ItemSourceCollection.IndexOf(targetItem);
                if (sourceIndex < 0)
                {
                    return;
                }

                // Move takes the item's final index, so the target index is adjusted for the shift
                // caused by removing the source. Example: in A,B,C,D, dropping A (index 0) on the
                // start half of C (index 2) lowers the target to 1 and gives B,A,C,D. Dropping D
                // (index 3) on the end half of B (index 1) raises the target to 2 and gives
                // A,B,D,C.
                if (!shouldDropAtStart && sourceIndex > targetIndex)
                {
                    targetIndex++;
                }
                else if (shouldDropAtStart && sourceIndex < targetIndex)
                {
                    targetIndex--;
                }

                ItemSourceCollection.Move(sourceIndex, targetIndex);
                e.Handled = true;
            }
            finally
            {
                // The base handler runs on every path, including the early returns.
                base.OnDrop(e);
            }
        }
    }
}
