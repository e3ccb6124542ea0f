/*
 * Item list whose contents come from a function called on each enumeration, so every pass sees
 * fresh data. Update forwarding and selection suspension are handled in ItemsBase.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.ContentLibrary.ViewModel.Internal;

internal sealed class Items : ItemsBase
{
    private readonly Func<IEnumerable<IItem>> itemsFunc;

    public Items(Func<IEnumerable<IItem>> itemsFunc, ISuspendable suspendableSelection, IUpdateable updateable)
        : base(suspendableSelection, updateable)
    {
        this.itemsFunc = itemsFunc;
    }

    public override IEnumerator<IItem> GetEnumerator()
    {
        return itemsFunc.Invoke().GetEnumerator();
    }
}
