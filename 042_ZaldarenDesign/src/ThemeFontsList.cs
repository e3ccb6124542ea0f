/*
 * Keeps theme fonts objects in order: each insert re-sorts the list using the items' CompareTo.
 */
using System;
using System.Collections;

using Zaldaren.Drawing.Theme;

namespace Zaldaren.Design;

public sealed class ThemeFontsList : CollectionBase
{
    public int Add(IThemeFonts fonts)
    {
        List.Add(fonts);
        return List.IndexOf(fonts);
    }

    public void Remove(IThemeFonts fonts)
    {
        List.Remove(fonts);
    }

    /// <summary>
    /// Every insert re-sorts the whole list, so Add looks the added item up again for its index.
    /// </summary>
    protected override void OnInsertComplete(int index, object value)
    {
        base.OnInsertComplete(index, value);
        Sort();
    }

    public void Sort()
    {
        // ArrayList.Sort without a comparer uses each item's IComparable, which for ThemeFonts
        // compares names ignoring case; an item without IComparable makes it throw.
        InnerList.Sort();
    }

    public IThemeFonts this[int index]
    {
        get => (IThemeFonts)List[index];
        // Replacing an item through the indexer does not trigger the re-sort that inserts do.
        set => List[index] = value;
    }

    public int IndexOf(IThemeFonts fonts)
    {
        return List.IndexOf(fonts);
    }

    public bool Contains(IThemeFonts fonts)
    {
        return List.Contains(fonts);
    }

    public void CopyTo(IThemeFonts[] array, int index)
    {
        List.CopyTo(array, index);
    }

    public IThemeFonts[] ToArray()
    {
        var array = new IThemeFonts[Count];
        CopyTo(array, 0);
        return array;
    }
}
