using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace SensorViewer.Common
{
    /// <summary>
    /// This class offers an AddRange method, which is more performant
    /// </summary>
    public class ObservableRangeCollection<T> : ObservableCollection<T>
    {
        public ObservableRangeCollection()
        {
        }
        public ObservableRangeCollection(IEnumerable<T> collection)
            : base(collection)
        {
        }

        /// <summary>
        /// Adds the elements of the specified collection to the end of the ObservableCollection(Of T).
        /// http://stackoverflow.com/questions/670577/observablecollection-doesnt-support-addrange-method-so-i-get-notified-for-each
        /// </summary>
        public void AddRange(IEnumerable<T> collection)
        {
            // Adds to Items directly, so no notification goes out per element, then sends a single
            // Reset at the end.
            if (collection == null)
                throw new ArgumentNullException("collection");

            foreach (T i in collection)
                Items.Add(i);

            // Reset is raised even when the collection was empty, so bound views redraw anyway.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Removes from the front with one Reset notice; a count larger than Items.Count throws
        /// once the list is empty, and zero or a negative count removes nothing but still raises
        /// Reset.
        /// </summary>
        public void RemoveFirstElements(int count)
        {
            for (int i = 0; i < count; i++)
            {
                // Each RemoveAt(0) shifts the remaining items, so this costs count times the list
                // length.
                Items.RemoveAt(0);
            }

            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
