/*
 * Holds background styles in an untyped CollectionBase list and exposes typed add, remove, lookup,
 * copy and sort wrappers over it.
 */
using System.Collections;

namespace Zaldaren.Design;

public sealed class BackgroundStyleCollection : CollectionBase
{
    public int Add(IBackgroundStyle style)
    {
        return this.List.Add(style);
    }

    public void Remove(IBackgroundStyle style)
    {
        // Removing a style that is not in the list is a silent no-op.
        if (this.List.Contains(style))
        {
            this.List.Remove(style);
        }
    }

    public IBackgroundStyle this[int index]
    {
        get => (IBackgroundStyle)this.List[index];
        set => this.List[index] = value;
    }

    public int IndexOf(IBackgroundStyle style)
    {
        return this.List.IndexOf(style);
    }

    public bool Contains(IBackgroundStyle style)
    {
        return this.List.Contains(style);
    }

    public void CopyTo(IBackgroundStyle[] array, int index)
    {
        this.List.CopyTo(array, index);
    }

    /// <summary>
    /// Returns a new array sized to the current count, so later changes to the collection do not
    /// touch it.
    /// </summary>
    public IBackgroundStyle[] ToArray()
    {
        var array = new IBackgroundStyle[this.Count];
        this.CopyTo(array, 0);
        return array;
    }

    public void Sort(IComparer comparer)
    {
        // Sorts the inner ArrayList directly, which bypasses CollectionBase's On-hooks, and the
        // comparer receives untyped items.
        this.InnerList.Sort(comparer);
    }
}
