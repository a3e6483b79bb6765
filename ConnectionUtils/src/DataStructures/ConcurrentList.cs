namespace ConnectionUtils.DataStructures
{
    using System.Collections.Generic;

    /// <summary>
    /// A list that several threads may add to at once
    /// </summary>
    /// <typeparam name="T">The item type</typeparam>
    public class ConcurrentList<T>
    {
        /// <summary>
        /// The items
        /// </summary>
        private readonly List<T> _items = new List<T>();

        /// <summary>
        /// Adds the first items of an array.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <param name="count">The number of items to add, from the start of the array.</param>
        public void AddRange(T[] items, int count)
        {
            lock (this._items)
            {
                for (int i = 0; i < count; i++)
                {
                    this._items.Add(items[i]);
                }
            }
        }
    }
}
