/*
 * Adds an attached bool, BringIntoViewOnSelect, for TreeViewItem. Setting it true subscribes the
 * item's Selected event so the item scrolls into view when selected, and setting it false
 * unsubscribes.
 */
using System.Windows;
using System.Windows.Controls;

namespace Zaldaren.Wpf.View.AttachedProperties;

public static class TreeViewItemEx
{
    public static readonly DependencyProperty BringIntoViewOnSelectProperty = DependencyProperty.RegisterAttached(
        "BringIntoViewOnSelect", typeof(bool), typeof(TreeViewItemEx), new PropertyMetadata(false, BringIntoViewOnSelectChanged));

    public static bool GetBringIntoViewOnSelect(DependencyObject obj)
    {
        return (bool) obj.GetValue(BringIntoViewOnSelectProperty);
    }

    public static void SetBringIntoViewOnSelect(DependencyObject obj, bool value)
    {
        obj.SetValue(BringIntoViewOnSelectProperty, value);
    }

    private static void BringIntoViewOnSelectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // On anything other than a TreeViewItem, the value is stored but has no effect.
        if (d is TreeViewItem treeViewItem)
        {
            if (e.NewValue is bool bValue)
            {
                if (bValue)
                    treeViewItem.Selected += TreeViewItemSelected;
                else
                    treeViewItem.Selected -= TreeViewItemSelected;
            }
        }
    }

    private static void TreeViewItemSelected(object sender, RoutedEventArgs e)
    {
        // Selected is a routed event that bubbles from nested items to their ancestors. The
        // OriginalSource check keeps a parent from scrolling when a child is selected.
        if (sender is TreeViewItem treeViewItem && ReferenceEquals(treeViewItem, e.OriginalSource))
        {
            treeViewItem.BringIntoView();
        }
    }
}
