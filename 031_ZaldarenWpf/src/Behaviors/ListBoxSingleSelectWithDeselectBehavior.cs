/*
 * Lets a ListBox hold at most one selected item while a click on that item deselects it. The box
 * is switched to Multiple mode, where clicks toggle, and each new selection drops all other
 * selected items.
 */
using System.Collections;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace Zaldaren.Wpf.Behaviors;

public class ListBoxSingleSelectWithDeselectBehavior : Behavior<ListBox>
{
    protected override void OnAttached()
    {
        base.OnAttached();
        AssociatedObject.SelectionMode = SelectionMode.Multiple;
        AssociatedObject.SelectionChanged += OnSelectionChanged;
    }

    protected override void OnDetaching()
    {
        base.OnDetaching();
        AssociatedObject.SelectionChanged -= OnSelectionChanged;
    }

    private static void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Each removal below raises SelectionChanged again with no added items, and this check
        // ends that nested call.
        if (e.AddedItems.Count <= 0)
            return;

        if (sender is not ListBox listBox)
            return;

        var selectedItem = e.AddedItems[0];
        // Iterates over a copy because items are removed from SelectedItems inside the loop.
        foreach (var item in new ArrayList(listBox.SelectedItems))
        {
            if (item != selectedItem)
                listBox.SelectedItems.Remove(item);
        }
    }
}
