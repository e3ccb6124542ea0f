/*
 * Typed list of IQuickStyle built on CollectionBase.
 */
using System.Collections;

namespace Zaldaren.Design;

public sealed class QuickStyleCollection : CollectionBase
{
    public int Add(IQuickStyle style) => List.Add(style);
    public void Remove(IQuickStyle style)
    {
        // Removing a style that is not present does nothing, since CollectionBase's list throws
        // when asked to remove a missing item.
        if (List.Contains(style))
        {
            List.Remove(style);
        }
    }
    public IQuickStyle this[int index]
    {
        get => (IQuickStyle)List[index];
        set => List[index] = value;
    }
    public int IndexOf(IQuickStyle style) => List.IndexOf(style);
    public bool Contains(IQuickStyle style) => List.Contains(style);
    public void CopyTo(IQuickStyle[] array, int index) => List.CopyTo(array, index);
    public IQuickStyle[] ToArray()
    {
        IQuickStyle[] result = new IQuickStyle[Count];
        CopyTo(result, 0);
        return result;
    }
    /// <summary>
    /// Sorts InnerList directly, which reorders in place and skips the CollectionBase change hooks
    /// that calls through List run.
    /// </summary>
    public void Sort(System.Collections.IComparer comparer) => InnerList.Sort(comparer);
}
