/*
 * Lazy sequence of the items that pass the applied filters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal;

internal sealed class FilteredItems : IEnumerable<IItem>
{
    private readonly Func<IEnumerable<IEnumerable<IFilterValueReference>>> itemsFunc;
    private readonly IItemFilterer filterer;

    public FilteredItems(Func<IEnumerable<IEnumerable<IFilterValueReference>>> itemsFunc, IItemFilterer filterer)
    {
        this.itemsFunc = itemsFunc;
        this.filterer = filterer;
    }

    public IEnumerator<IItem> GetEnumerator()
    {
        // The source function is invoked and filtered anew on every enumeration, so the result
        // reflects the current items and the filters applied at that moment. Nothing is cached
        // between passes.
        return filterer.Filter(itemsFunc.Invoke()).GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
