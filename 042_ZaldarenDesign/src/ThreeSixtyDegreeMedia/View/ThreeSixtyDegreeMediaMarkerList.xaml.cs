/*
 * Code-behind for the marker list: once loaded, it wires drag-and-drop reordering with two
 * adorners to the list view model, keeps the selected marker scrolled into view, and clears the
 * selection on clicks outside any item. It also switches in-place editing of the selected marker
 * on and off through double-click, F2, Enter, Escape and a TextBox losing focus. Editing and
 * dragging exclude each other: BeginEditing turns drag-drop off and EndEditing turns it back on.
 * All state is read from the view model in DataContext.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Zaldaren.Design.ThreeSixtyDegreeMedia.View.Internal;
using Zaldaren.Design.ThreeSixtyDegreeMedia.ViewModel;
using Zaldaren.Wpf;
using Zaldaren.Wpf.View;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia.View;

/// <summary>
/// Interaction logic for ThreeSixtyDegreeMediaMarkerList.xaml
/// </summary>
public partial class ThreeSixtyDegreeMediaMarkerList
{
    // ReSharper disable InconsistentNaming

    private ItemsControlDragDropManager<
        ThreeSixtyDegreeMediaMarkerListItem,
        ThreeSixtyDegreeMediaMarkerListItemViewModel>? dragDropManager;

    // ReSharper restore InconsistentNaming

    public ThreeSixtyDegreeMediaMarkerList()
    {
        // Drag-drop setup waits for Loaded because it needs the DataContext view model, which is
        // inspected there rather than in the constructor.
        Loaded += OnLoaded;
        InitializeComponent();

        // Scroll selected items into view
        MarkerListBox.SelectionChanged += OnSelectionChanged;
    }

    /// <summary>
    /// Keyboard focus inside the control counts only while no marker is being edited.
    /// </summary>
    public bool Focused => (IsFocused || IsKeyboardFocusWithin) && !IsEditing();

    private void OnSelectionChanged(object _, SelectionChangedEventArgs e)
    {
        // Only the first newly selected item is scrolled into view; a deselection adds nothing and
        // is ignored.
        var selectedItem = e.AddedItems.Cast<object>().FirstOrDefault();
        if (selectedItem is not null)
        {
            MarkerListBox.ScrollIntoView(selectedItem);
        }
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        // Drag-drop and adorners are set up only if DataContext is the marker list view model when
        // the control loads.
        if (DataContext is ThreeSixtyDegreeMediaMarkerListViewModel markerList)
        {
            var viewConstants = new DragAdornerViewConstants(MarkerListBox);

            var dragSeparatorAdorner = new DragSeparatorAdorner(MarkerListBox, viewConstants);
            var coveringAdorner = new DraggedItemCoveringAdorner(MarkerListBox, viewConstants);

            // The manager reports drops as old and new indexes to the view model, feeds the drag
            // offset to the separator adorner and the item under the cursor to the covering
            // adorner, all sharing one set of view constants.
            dragDropManager = new ItemsControlDragDropManager<ThreeSixtyDegreeMediaMarkerListItem, ThreeSixtyDegreeMediaMarkerListItemViewModel>(
                MarkerListBox,
                args => { markerList.OnItemDropped(args.OldIndex, args.NewIndex); },
                offset => { dragSeparatorAdorner.UpdateOffset(offset); },
                item => { coveringAdorner.UpdateItemUnderCursor(item); },
                viewConstants);

            // If no adorner layer is found, the adorners are not added and no drag feedback is
            // drawn.
            var layer = AdornerLayer.GetAdornerLayer(MarkerListBox);
            layer?.Add(coveringAdorner);
            layer?.Add(dragSeparatorAdorner);
        }
    }

    private void OnListBoxMouseDown(object sender, MouseButtonEventArgs e)
    {
        // If not over a list item, deselect any selected item
        if ((e.OriginalSource as DependencyObject).FindVisualParent<ListBoxItem>() == null)
        {
            if (DataContext is ThreeSixtyDegreeMediaMarkerListViewModel vm)
            {
                vm.SelectedMarker = null;
            }
        }
    }

    private void OnMouseDown(object sender, MouseButtonEventArgs e)
    {
        // If we are already editing, we will ignore any additional double-click event
        if (e.ClickCount == 2 && e.LeftButton == MouseButtonState.Pressed && !IsEditing())
        {
            BeginEditing();
            e.Handled = true;
        }
    }

    private void OnKeyDown(object sender, KeyEventArgs e)
    {
        // Begin edit using the standard rename keyboard shortcut
        if (e.Key == Key.F2)
        {
            BeginEditing();
            e.Handled = true;
        }
        // Establish consistent behavior when ItemViewModel changes (only single handler fires)
        else if (e.Key == Key.Enter)
        {
            // Enter ends editing here and again on KeyUp; repeated calls set the same values, so
            // the second has no further effect.
            EndEditing();
        }
    }

    private void OnLostFocus(object sender, RoutedEventArgs e)
    {
        // The exact type must be TextBox, so focus leaving any other element does not end the
        // edit.
        if (e.OriginalSource.GetType() == typeof(TextBox))
        {
            // Establish consistent behavior when ItemViewModel changes (only single handler fires)
            EndEditing();
        }
    }

    private void OnKeyUp(object sender, KeyEventArgs e)
    {
        // Establish consistent behavior when ItemViewModel changes (only single handler fires)
        if (e.Key is Key.Enter or Key.Escape)
        {
            EndEditing();
        }
    }

    /// <summary>
    /// False when there is no selected marker or the DataContext is a different type.
    /// </summary>
    private bool IsEditing() => DataContext is ThreeSixtyDegreeMediaMarkerListViewModel { SelectedMarker.IsEditing: true };

    private void BeginEditing()
    {
        // Editing cannot start without a selected marker or while that marker is being dragged.
        if (DataContext is ThreeSixtyDegreeMediaMarkerListViewModel { SelectedMarker: { } itemViewModel } &&
            !itemViewModel.Dragging)
        {
            // Drag-drop stays disabled for the whole edit, until EndEditing re-enables it.
            dragDropManager!.IsDragDropAllowed = false;
            itemViewModel.IsEditing = true;
        }
    }

    private void EndEditing()
    {
        if (DataContext is ThreeSixtyDegreeMediaMarkerListViewModel { SelectedMarker: { } itemViewModel })
        {
            itemViewModel.IsEditing = false;
            dragDropManager!.IsDragDropAllowed = true;
        }
    }
}
