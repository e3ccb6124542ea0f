/*
 * Keeps a two-way bound IList in step with a ListBox's multi-selection. Selection changes in the
 * ListBox are copied into the bound list item by item. Assigning a new list replaces the ListBox
 * selection with that list's contents while the selection handler is unhooked, so the two
 * directions don't feed each other.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace Zaldaren.Wpf.Behaviors;

public class BindSelectedItemsBehavior : Behavior<ListBox>
{
    /// <summary>
    /// The property binds two-way by default, so a binding writes back without Mode=TwoWay, and the
    /// change callback runs whenever a different list is assigned.
    /// </summary>
    public static readonly DependencyProperty SelectedItemsProperty =
        DependencyProperty.Register("SelectedItems", typeof(IList), typeof(BindSelectedItemsBehavior), new FrameworkPropertyMetadata(null,
            FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            OnSelectedItemsChanged));

    public IList? SelectedItems
    {
        get => (IList?) GetValue(SelectedItemsProperty);
        set => SetValue(SelectedItemsProperty, value);
    }

    protected override void OnAttached()
    {
        base.OnAttached();
        AssociatedObject.SelectionChanged += OnSelectionChanged;
    }

    protected override void OnDetaching()
    {
        base.OnDetaching();
        AssociatedObject.SelectionChanged -= OnSelectionChanged;
    }

    /// <summary>
    /// Applies only the delta. Added items are appended and removed items are removed, mutating the
    /// bound list in place rather than replacing it.
    /// </summary>
    private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        foreach (var addedItem in e.AddedItems)
        {
            SelectedItems!.Add(addedItem);
        }

        foreach (var removedItem in e.RemovedItems)
        {
            SelectedItems!.Remove(removedItem);
        }
    }

    private static void OnSelectedItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var listBox = (BindSelectedItemsBehavior) d;
        // Before the behavior is attached there is no ListBox to copy into.
        if (listBox.AssociatedObject != null)
        {
            // The selection is rebuilt with OnSelectionChanged detached, so clearing and adding are
            // not written back into the new list while it is read.
            listBox.AssociatedObject.SelectionChanged -= listBox.OnSelectionChanged;
            listBox.AssociatedObject.SelectedItems.Clear();

            var items = (IList) e.NewValue;
            foreach (var item in items)
            {
                listBox.AssociatedObject.SelectedItems.Add(item);
            }

            listBox.AssociatedObject.SelectionChanged += listBox.OnSelectionChanged;
        }
    }
}
