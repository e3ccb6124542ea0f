/*
 * A lazy view that reruns the searcher over a fresh call to itemsFunc on every enumeration, so
 * results always follow the current items. It enumerates as IItem or, through the explicit
 * interface, as sequences of filter value references. Both paths cast lazily: every source item
 * must implement ISearchable and every result the target type, or enumeration throws
 * InvalidCastException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    internal sealed class SearchedItems : IEnumerable<IItem>, IEnumerable<IEnumerable<IFilterValueReference>>
    {
        readonly Func<IEnumerable<IItem>> itemsFunc;

        readonly IItemSearcher searcher;

        public SearchedItems(Func<IEnumerable<IItem>> itemsFunc, IItemSearcher searcher)
        {
            this.itemsFunc = itemsFunc;
            this.searcher = searcher;
        }

        public IEnumerator<IItem> GetEnumerator()
        {
            return GetSearchedItems().GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        IEnumerator<IEnumerable<IFilterValueReference>> IEnumerable<IEnumerable<IFilterValueReference>>.GetEnumerator()
        {
            // Each result is cast to IEnumerable<IFilterValueReference>, so every item is treated
            // as its own sequence of filter references.
            return GetSearchedItems().Cast<IEnumerable<IFilterValueReference>>().GetEnumerator();
        }

        IEnumerable<IItem> GetSearchedItems()
        {
            // itemsFunc runs on every call, so two enumerations can differ if the source has
            // changed in between.
            return searcher.Search(itemsFunc().Cast<ISearchable>()).Cast<IItem>();
        }
    }
}
