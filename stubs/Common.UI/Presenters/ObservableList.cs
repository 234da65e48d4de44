// Stand-in for the maker's Common.UI library, which can't be had: only the members Birds' Score calls.
using System;
using System.Collections.ObjectModel;

namespace Common.UI.Presenters
{
    /// <summary>
    /// A list that tells its bindings when items are added or removed.
    /// </summary>
    /// <typeparam name="T">The type of the items.</typeparam>
    public class ObservableList<T> : ObservableCollection<T>
    {
        /// <summary>
        /// Gets the first item that matches, or the default value when none does.
        /// </summary>
        /// <param name="match">The condition the item must meet.</param>
        public T Find(Predicate<T> match)
        {
            foreach (T item in this)
            {
                if (match(item))
                {
                    return item;
                }
            }

            return default(T);
        }
    }
}
