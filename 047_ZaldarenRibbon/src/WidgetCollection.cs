using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Resources;

namespace Zaldaren.Ribbon;

/// <summary>
/// The child widgets of a <see cref="ParentWidgetBase"/>. Adding a widget parents it to the
/// owner (taking it from any earlier parent); removing it unparents it. The owner is told of
/// every change.
/// </summary>
public class WidgetCollection : CollectionBase, IEnumerable<WidgetBase>
{
    private readonly ParentWidgetBase owner;

    internal WidgetCollection(ParentWidgetBase owner)
    {
        this.owner = owner;
    }

    /// <summary>The widget that owns the collection.</summary>
    public ParentWidgetBase Owner
    {
        get { return owner; }
    }

    public WidgetBase this[int index]
    {
        get { return (WidgetBase)List[index]; }
        set { List[index] = value; }
    }

    public int Add(WidgetBase widget)
    {
        return List.Add(widget);
    }

    public void AddRange(WidgetBase[] widgets)
    {
        foreach (WidgetBase widget in widgets)
        {
            Add(widget);
        }
    }

    public void Insert(int index, WidgetBase widget)
    {
        List.Insert(index, widget);
    }

    public void Remove(WidgetBase widget)
    {
        List.Remove(widget);
    }

    public bool Contains(WidgetBase widget)
    {
        return List.Contains(widget);
    }

    public int IndexOf(WidgetBase widget)
    {
        return List.IndexOf(widget);
    }

    /// <summary>Enumerates the widgets in order.</summary>
    public new IEnumerator<WidgetBase> GetEnumerator()
    {
        foreach (WidgetBase widget in List)
        {
            yield return widget;
        }
    }

    /// <summary>
    /// Sorts the widgets by their own order (<see cref="IComparable"/>); a stable sort, so equal
    /// widgets keep their places. The owner is told of the new order.
    /// </summary>
    public void Sort()
    {
        List<WidgetBase> sorted = new List<WidgetBase>(this);
        List<WidgetBase> original = new List<WidgetBase>(sorted);
        sorted = sorted.Select((w, i) => new { w, i })
            .OrderBy(x => x.w, Comparer<WidgetBase>.Create((a, b) => ((IComparable)a).CompareTo(b)))
            .ThenBy(x => x.i)
            .Select(x => x.w).ToList();
        if (sorted.SequenceEqual(original))
            return;
        for (int i = 0; i < sorted.Count; i++)
        {
            InnerList[i] = sorted[i];
        }
        owner.InvalidateMeasure(false);
    }

    public void CopyTo(WidgetBase[] array, int index)
    {
        List.CopyTo(array, index);
    }

    protected override void OnValidate(object value)
    {
        base.OnValidate(value);
        WidgetBase widget = value as WidgetBase;
        if (widget == null)
            throw new ArgumentException("Only widgets can be added.", "value");
        if (!owner.CanParentItem(widget))
            throw new InvalidOperationException(Messages.ExceptionParentCannotParentChild);
        if (!widget.CanBeParentedTo(owner))
            throw new InvalidOperationException(Messages.ExceptionChildCannotBeParented);
    }

    protected override void OnInsert(int index, object value)
    {
        WidgetBase widget = (WidgetBase)value;
        // A widget stands in one collection at a time: take it from its earlier parent first.
        if (widget.ParentItem != null && widget.ParentItem != owner)
        {
            widget.ParentItem.Items.Remove(widget);
        }
        base.OnInsert(index, value);
    }

    protected override void OnInsertComplete(int index, object value)
    {
        base.OnInsertComplete(index, value);
        WidgetBase widget = (WidgetBase)value;
        widget.SetParent(owner);
        owner.OnWidgetAdded(widget);
        owner.OnChildItemsChanged();
    }

    protected override void OnRemoveComplete(int index, object value)
    {
        base.OnRemoveComplete(index, value);
        WidgetBase widget = (WidgetBase)value;
        widget.SetParent(null);
        owner.OnWidgetRemoved(widget);
        owner.OnChildItemsChanged();
    }

    protected override void OnSetComplete(int index, object oldValue, object newValue)
    {
        base.OnSetComplete(index, oldValue, newValue);
        ((WidgetBase)oldValue).SetParent(null);
        owner.OnWidgetRemoved((WidgetBase)oldValue);
        ((WidgetBase)newValue).SetParent(owner);
        owner.OnWidgetAdded((WidgetBase)newValue);
        owner.OnChildItemsChanged();
    }

    protected override void OnClear()
    {
        // The widgets are unparented before the list empties, so each is told it lost its parent.
        WidgetBase[] widgets = new WidgetBase[Count];
        List.CopyTo(widgets, 0);
        base.OnClear();
        foreach (WidgetBase widget in widgets)
        {
            widget.SetParent(null);
            owner.OnWidgetRemoved(widget);
        }
    }

    protected override void OnClearComplete()
    {
        base.OnClearComplete();
        owner.OnChildItemsChanged();
    }
}
