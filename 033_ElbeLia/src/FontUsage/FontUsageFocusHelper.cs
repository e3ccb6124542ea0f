/*
 * Moves keyboard focus back into the font usage list. It finds the font group whose FontName
 * matches the target case-insensitively, then focuses either that group's Replace All button or
 * the Replace button of the usage item the target matches.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Zaldaren.Wpf.View;

namespace ElbeLia.FontUsage;

internal static class FontUsageFocusHelper
{
    public static void RestoreFocus(ItemsControl? fontGroupList, FontUsageFocusTarget? target)
    {
        if (fontGroupList is null || target is null || target.Kind == FontUsageFocusKind.None)
        {
            return;
        }

        // Forces layout first, so containers exist for newly generated items before
        // ContainerFromItem is called.
        fontGroupList.UpdateLayout();

        foreach (var item in fontGroupList.Items)
        {
            if (item is not FontGroupViewModel fontGroup
                || !string.Equals(fontGroup.FontName, target.FontName, StringComparison.OrdinalIgnoreCase))
            {
                continue;
            }

            // The first group with a matching name ends the search, even when its container or
            // view cannot be found.
            if (fontGroupList.ItemContainerGenerator.ContainerFromItem(item) is not FrameworkElement container)
            {
                return;
            }

            var fontGroupView = container.FindChild<FontGroupView>();
            if (fontGroupView is null)
            {
                return;
            }

            if (target.Kind == FontUsageFocusKind.ReplaceAll)
            {
                fontGroupView.FocusReplaceAllButton();
                return;
            }

            var usageItemView = FindUsageItemView(fontGroupView, target);
            usageItemView?.FocusReplaceButton();
            return;
        }
    }

    /// <summary>
    /// Returns the first FontUsageItemView below the root whose item the target matches, or null if
    /// there is none.
    /// </summary>
    private static FontUsageItemView? FindUsageItemView(DependencyObject root, FontUsageFocusTarget target)
    {
        foreach (var itemView in root.FindChildren<FontUsageItemView>())
        {
            if (itemView.DataContext is FontUsageItemViewModel item && target.MatchesItem(item))
            {
                return itemView;
            }
        }

        return null;
    }
}
