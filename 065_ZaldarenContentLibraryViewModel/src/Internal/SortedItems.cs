/*
 * A lazily sorted view over a source of items. Each enumeration calls the supplied function again,
 * casts every item to T, orders them with the comparer and yields them as IItem. The order
 * therefore reflects the source at the time it is enumerated.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    internal sealed class SortedItems<T> : IEnumerable<IItem> where T : IItem
    {
        private readonly Func<IEnumerable<IItem>> itemsFunc;
        private readonly IComparer<T> comparer;

        public SortedItems(Func<IEnumerable<IItem>> itemsFunc, IComparer<T> comparer)
        {
            this.itemsFunc = itemsFunc;
            this.comparer = comparer;
        }

        public IEnumerator<IItem> GetEnumerator() =>
            itemsFunc()
               .Cast<T>()
               .OrderBy(item => item, comparer)
               .Cast<IItem>()
               .GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
