/*
 * Keeps theme colors objects sorted and can generate a fresh custom name. Every insert re-sorts
 * the whole inner list using the items' own comparison, so indexes can shift after each add.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Zaldaren.Drawing.Theme;

namespace Zaldaren.Design;

public sealed class ThemeColorsList : CollectionBase
{
    public int Add(IThemeColors colors)
    {
        List.Add(colors);
        // The insert hook has already sorted the list, so the index is looked up again instead of
        // using the one List.Add returned.
        return List.IndexOf(colors);
    }

    public void Remove(IThemeColors colors)
    {
        List.Remove(colors);
    }

    protected override void OnInsertComplete(int index, object value)
    {
        base.OnInsertComplete(index, value);
        Sort();
    }

    public void Sort()
    {
        InnerList.Sort();
    }

    public IThemeColors this[int index]
    {
        get => (IThemeColors)List[index];
        set => List[index] = value;
    }

    public int IndexOf(IThemeColors colors)
    {
        return List.IndexOf(colors);
    }

    public bool Contains(IThemeColors colors)
    {
        return List.Contains(colors);
    }

    public void CopyTo(IThemeColors[] array, int index)
    {
        List.CopyTo(array, index);
    }

    public IThemeColors[] ToArray()
    {
        var array = new IThemeColors[Count];
        CopyTo(array, 0);
        return array;
    }

    /// <summary>
    /// Collects each item's name and passes them, with the resource base name, to the shared
    /// helper, which picks a name that does not clash with them.
    /// </summary>
    public string GenerateNewThemeName()
    {
        if (List is not null)
        {
            var existingNames = new List<string>();
            foreach (IThemeColors themeColors in List)
            {
                existingNames.Add(themeColors.PrivateData.Name);
            }
            return CommonUtils.GenerateUniqueNewItemName(existingNames, Properties.Resources.Custom, true);
        }
        return Properties.Resources.Custom;
    }
}
