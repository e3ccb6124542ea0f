using System.Linq;
using System.Collections;
using Zaldaren.Design.Properties;
using Zaldaren.Design.TabOrder;
using Zaldaren.Design.Triggers;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Wpf;
using static Zaldaren.Windows.Forms.Instances;
using SR = Zaldaren.Design.Properties.Resources;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Design.UI;

/// <summary>
///     Dialog that displays the items on the slide in the order that the player automatically assigns
///     for the tab order; and allows them to be rearranged. This tab order
///     list does not assume that the items area actually placed (or displaying) on the slide.
/// </summary>
public partial class TabOrderDialog : BaseDialogForm
{
    private TabOrderShapeCollection shapesOnSlide;
    private IList<TabOrderShape> orderedShapes;
    private IList<TabOrderShape> cachedCustomOrdering;
    private bool divergedFromDefaultOrdering; // track if the view has diverged from the default mode ordering
    private int analyticsMoveCount;
    private readonly DateTime analyticsStartTime;
    const string WindowPositionSetting = "TabOrderWindowState";
    const string WindowPositionX = "X";
    const string WindowPositionY = "Y";
    const string WindowPositionWidth = "W";
    const string WindowPositionHeight = "H";

    protected override InProductContentId ? InProductContentId => Zaldaren.InProductContentId.TabOrder;

    public TabOrderDialog()
    {
        InitializeComponent();

        var shapeColumn = new GridListColumn(SR.Shape, "shapeId", GridListItemDisplayType.Custom, 210, GridListColumnWidthType.Fixed);
        var altTextColumn = new GridListColumn(SR.AlternateText, "altTextId", GridListItemDisplayType.Text, 210, GridListColumnWidthType.Fixed);
        gridList.Columns = [shapeColumn, altTextColumn];
        // These settings override the designer values, which disallow multi-select and allow an
        // empty selection.
        gridList.AllowNullSelection = false;
        gridList.AllowMultiSelect = true;
        gridList.AllowControlMultiSelect = true;
        gridList.ItemsMoved += gridList_ItemMoved;
        gridList.DeletePressed += removeButton_Click;
        gridList.SelectedItemChanged += GridListSelectedItemChanged;
        // Click is handled as well as SelectedItemChanged, so clicking an already selected row
        // still refreshes the buttons and the highlight.
        gridList.Click += GridListSelectedItemChanged;
        var textHost = new TabOrderDialogGridListTextHost();
        gridList.TextHostProvider = textHost;
        gridList.TextBox = new SimpleGridListTextBox(textHost);
        gridList.LockedLastGroupCheckText = SR.LockedLastGroupCheckText;

        radioDefaultOrder.CheckedChanged += radioDefault_CheckedChanged;
        radioCustomOrder.CheckedChanged += radioCustom_CheckedChanged;
        upButton.Image = StockResources.GetImage(StockImages.MoveUp);
        downButton.Image = StockResources.GetImage(StockImages.MoveDown);
        addButton.Image = StockResources.GetSharedImage(StockImages.PlusOutline);
        removeButton.Image = StockResources.GetSharedImage(StockImages.MinusOutline);
        removeButton.Click += removeButton_Click;
        addButton.ShapeSelected += addButton_ShapeSelected;
        resetButton.Click += resetButton_Click;
        upButton.Click += upButton_Click;
        downButton.Click += downButton_Click;
        SetControlStatus();
        LoadPosition();

        analyticsStartTime = DateTime.Now;
    }

    TabOrderGroup ShapesInGrid => (TabOrderGroup)gridList.Group;

    /// <summary>
    ///     Load the dialog to its last saved size and position.
    /// </summary>
    private void LoadPosition()
    {
        var location = new Point(Zaldaren.Windows.Forms.Instances.EnvironmentSettings.GetSetting<int>(WindowPositionSetting + WindowPositionX, 0),
            Zaldaren.Windows.Forms.Instances.EnvironmentSettings.GetSetting<int>(WindowPositionSetting + WindowPositionY, 0));
        var size = new Size(Zaldaren.Windows.Forms.Instances.EnvironmentSettings.GetSetting<int>(WindowPositionSetting + WindowPositionWidth, 0),
            Zaldaren.Windows.Forms.Instances.EnvironmentSettings.GetSetting<int>(WindowPositionSetting + WindowPositionHeight, 0));
        // A zero location or size means nothing was saved yet, and the default start position is
        // kept.
        if (!location.IsEmpty && !size.IsEmpty)
        {
            var bounds = Screen.GetWorkingArea(location);
            // The saved location is restored only if it still lies within a screen's working area,
            // so the dialog cannot reopen off-screen after a display change.
            if (bounds.Contains(location))
            {
                StartPosition = FormStartPosition.Manual;
                Location = location;
                Size = size;
            }
        }
    }

    /// <summary>
    ///     Save the dialog position and size settings.
    /// </summary>
    private void SavePosition()
    {
        Zaldaren.Windows.Forms.Instances.EnvironmentSettings.SetSetting(WindowPositionSetting + WindowPositionX, Location.X);
        Zaldaren.Windows.Forms.Instances.EnvironmentSettings.SetSetting(WindowPositionSetting + WindowPositionY, Location.Y);
        Zaldaren.Windows.Forms.Instances.EnvironmentSettings.SetSetting(WindowPositionSetting + WindowPositionWidth, Size.Width);
        Zaldaren.Windows.Forms.Instances.EnvironmentSettings.SetSetting(WindowPositionSetting + WindowPositionHeight, Size.Height);
    }

    #region Grid and Data initialization

    private void radioCustom_CheckedChanged(object sender, EventArgs e)
    {
        // CheckedChanged also fires for the radio being unchecked and during LoadTabOrder before
        // the group exists, so only a newly checked radio with a loaded grid acts.
        if (ShapesInGrid == null || !radioCustomOrder.Checked)
        {
            return;
        }
        // If we have a cached ordering, use it
        if (cachedCustomOrdering != null)
        {
            var cached = cachedCustomOrdering;
            orderedShapes = cached.Concat(orderedShapes.Where(s => !cached.Contains(s, ReferenceEqualityComparer.Instance))).ToList();
            cachedCustomOrdering = null;
        }
        else
        {
            SortShapes(TabOrderMode.Custom);
        }
        RebindGridAfterModeChange();
    }

    private void radioDefault_CheckedChanged(object sender, EventArgs e)
    {
        if (ShapesInGrid == null || !radioDefaultOrder.Checked)
        {
            return;
        }
        // Cache the current custom ordering so we can restore it
        cachedCustomOrdering = new List<TabOrderShape>(ShapesInGrid.ShapeGridListItems.Select(s => s.TabOrderShape));
        SortShapes(TabOrderMode.Default);
        RebindGridAfterModeChange();
    }

    /// <summary>
    ///     Helper method to rebind the grid with current shapes after mode change
    /// </summary>
    private void RebindGridAfterModeChange()
    {
        var shapesInGrid = orderedShapes.Where(ShapeIncludedInTabOrder).ToList();
        ShapesInGrid.SetShapes(shapesInGrid);
        RefreshGridList();
        SetControlStatus();
    }

    /// <summary>
    ///     Selection made on grid; update buttons and show visually what items
    ///     are being tabbed to.
    /// </summary>
    private void GridListSelectedItemChanged(object sender, EventArgs e)
    {
        SetControlStatus();
        HighlightShapes(GetCurrentlySelectedItems());
    }

    /// <summary>
    ///     If the current slide can be tabbed through, load it into the tabbing dialog.
    /// </summary>
    public void LoadTabOrder(ISlide slide)
    {
        ShowHelpLink = true;
        shapesOnSlide = TabOrderShapeGatherer.GetTabOrderShapesInContainer(slide as ITabOrderedObjectContainer);
        // Clean up stale tab order values from TabOrders collection for all shapes
        var slideCleanup = new TabOrderSlideCleanup();
        // Stale values are removed before the mode is determined, so leftover entries cannot
        // affect which mode or order is shown.
        slideCleanup.RemoveStaleTabOrderValues(slide as ITabOrderedObjectContainer, shapesOnSlide);
        var mode = TabOrderModeProcessor.DetermineTabOrderMode(shapesOnSlide);
        SetCurrentTabOrderMode(mode);
        SortShapes(mode);
        // Uninitialized shapes also use the default, so if they start in default, they're not diverged
        divergedFromDefaultOrdering = mode != TabOrderMode.Default && !CurrentOrderMatchesDefaultOrder();
        var shapesInGrid = orderedShapes.Where(ShapeIncludedInTabOrder).ToList();
        // Layout shapes that are not accessible are left out of the add picker, so they can never
        // be added from this dialog.
        var shapesNotInGrid = orderedShapes.Where(s => !ShapeIncludedInTabOrder(s) && !s.IsOnLayout).ToList();

        gridList.Group = new TabOrderGroup(shapesInGrid);
        addButton.SetShapes(shapesNotInGrid);
        SetControlStatus();
    }

    private bool CurrentOrderMatchesDefaultOrder()
    {
        // Get the shape lists in that order
        var defaultShapes = TabOrderShapeSorter.GetOrderedShapes(shapesOnSlide, TabOrderMode.Default).Where(ShapeIncludedInTabOrder).ToList();
        var currentShapes = orderedShapes.Where(ShapeIncludedInTabOrder).ToList();
        // The comparison uses reference equality, so both lists must hold the same TabOrderShape
        // instances from shapesOnSlide and not equal copies.
        return defaultShapes.SequenceEqual(currentShapes, ReferenceEqualityComparer.Instance);
    }

    /// <summary>
    ///     Determines whether a shape should be displayed in the grid list/tab order.
    /// </summary>
    private bool ShapeIncludedInTabOrder(TabOrderShape shape) => shape.IsAccessible;

    /// <summary>
    ///     Sort the shapes into a new order and store it (using the given tab order mode).
    /// </summary>
    private void SortShapes(TabOrderMode mode) => orderedShapes = TabOrderShapeSorter.GetOrderedShapes(shapesOnSlide, mode);


    /// <summary>
    ///     Adjust buttons and controls based on usage/other setting.
    /// </summary>
    private void SetControlStatus()
    {
        gridList.AllowDragDrop = radioCustomOrder.Checked;
        resetButton.Enabled = radioCustomOrder.Checked && divergedFromDefaultOrdering;
        addButton.Enabled = addButton.Shapes.Any();
        var selectedItems = GetCurrentlySelectedItems();
        // Removal is allowed only when no selected item sits on the layout. With nothing selected,
        // All returns true and the button stays enabled, so RemoveItems checks the count itself.
        removeButton.Enabled = selectedItems.All(item => !item.shape.IsOnLayout);
        SetUpDownButtonStatus(selectedItems);
    }

    private void SetUpDownButtonStatus(IList<(int index, TabOrderShape shape)> selectedItems)
    {
        // disable if nothing selected, or default mode enabled
        if (!selectedItems.Any() || radioDefaultOrder.Checked)
        {
            upButton.Enabled = false;
            downButton.Enabled = false;
            return;
        }
        // This relies on the selection being in ascending index order: the first item gates Up at
        // the top and the last gates Down at the bottom.
        upButton.Enabled = selectedItems.First().index > 0;
        downButton.Enabled = selectedItems.Last().index < ShapesInGrid.GridListItems.Count() - 1;
    }

    private void SetCurrentTabOrderMode(TabOrderMode mode)
    {
        if (mode == TabOrderMode.Default)
        {
            radioDefaultOrder.Checked = true;
        }
        else
        {
            radioCustomOrder.Checked = true;
        }
    }

    private TabOrderMode GetCurrentTabOrderMode()
    {
        return radioDefaultOrder.Checked ? TabOrderMode.Default : TabOrderMode.Custom;
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        // Position is saved on every close, including Cancel, while the tab order is saved only on
        // OK in OnFormClosed.
        base.OnFormClosing(e);
        SavePosition();
    }

    protected override void OnFormClosed(FormClosedEventArgs e)
    {
        base.OnFormClosed(e);
        // Clear the stage highlight before saving so no shape stays highlighted after the dialog
        // closes.
        HighlightShapes(null);
        if (DialogResult == DialogResult.OK)
        {
            SaveTabOrder();
            TrackAnalytics();
        }
    }

    private void TrackAnalytics()
    {
        var analyticsVars = new Dictionary<string, object>
        {
            { "focus-order-move-count", analyticsMoveCount },
            { "focus-order-duration-sec", (DateTime.Now-analyticsStartTime).TotalSeconds }
        };
        Zaldaren.Instances.Analytics.Track("focus-order-edit", analyticsVars);
    }

    #endregion

    /// <summary>
    ///     Store the tab-order values as attached property values.
    /// </summary>
    private void SaveTabOrder()
    {
        var mode = GetCurrentTabOrderMode();

        TabOrderPersistence tabOrderPersistence = new();
        // Get all shapes from the grid (these are all accessible backing shapes)
        var studioDictionary = gridList.Group.GridListItems.Cast<TabOrderShapeGridListItem>().Select(t => t.TabOrderShape).ToList();
        // Get only the shapes in the hidden shapes group (these are inaccessible shapes with order persisted for the correct save)
        var hiddenShapes = addButton.Shapes.ToList();
        // If the current slide is not an ITabOrderedObjectContainer, a null collection is passed
        // through.
        tabOrderPersistence.PersistTabOrderValues((ProjectProvider.CurrentSlide as ITabOrderedObjectContainer)?.TabOrderForShapes, studioDictionary, hiddenShapes, mode);
        ProjectProvider.CurrentSlide.MakeDirty();
    }

    #region Control Events

    private void upButton_Click(object sender, EventArgs e) => MoveItem(true);

    private void downButton_Click(object sender, EventArgs e) => MoveItem(false);

    private void gridList_ItemMoved(object sender, GridList.ItemsMovedEventArgs itemsMovedEventArgs)
    {
        foreach (var moveInfo in itemsMovedEventArgs.ItemsMoved)
        {
            // Drag-and-drop moves are mirrored into the group's own ordering, which is what
            // SaveTabOrder reads.
            ShapesInGrid.ChangeIndex((TabOrderShapeGridListItem) moveInfo.Item, moveInfo.NewIndexWithinGroup);
        }
        // One drag counts as one move however many items it carried, and Up/Down count once per
        // click.
        analyticsMoveCount++;
        divergedFromDefaultOrdering = true;
        RefreshGridList();
    }

    private void removeButton_Click(object sender, EventArgs e)
    {
        RemoveItems();
    }

    private void resetButton_Click(object sender, EventArgs e)
    {
        SortShapes(TabOrderMode.Default);
        divergedFromDefaultOrdering = false;
        RebindGridAfterModeChange();
    }

    private void addButton_ShapeSelected(object sender, TabOrderShapeSelectedArgs e)
    {
        var selectedItems = new GridListItemCollection();
        var mode = GetCurrentTabOrderMode();
        foreach (var shape in e.Shapes)
        {
            shape.IsAccessible = true;
            addButton.RemoveShape(shape);
            var newItem = new TabOrderShapeGridListItem(shape);
            selectedItems.Add(newItem);

            // In Custom mode a newly added shape goes to the grid as entered. In Default mode the
            // whole list is re-sorted below, so items are not added one by one.
            if (mode == TabOrderMode.Custom)
            {
                ShapesInGrid.AddShape(newItem);
            }
        }
        if (mode == TabOrderMode.Default)
        {
            // re-sort if default, no intent set for tabbing
            SortShapes(TabOrderMode.Default);
            // filter shapes not in grid
            var shapesInGrid = orderedShapes.Where(ShapeIncludedInTabOrder).ToList();
            // replace shapes completely with new sorted list
            ShapesInGrid.SetShapes(shapesInGrid);
            divergedFromDefaultOrdering = false;
        }
        else
        {
            // Adopt the grid's current order so that later divergence checks and mode switches see
            // the added shapes.
            orderedShapes = ShapesInGrid.ShapeCollection;
            divergedFromDefaultOrdering = !CurrentOrderMatchesDefaultOrder(); // may have added a new shape with custom intent
        }
        RefreshGridList();
        // Select the newly added items so the author sees where they landed and their shapes are
        // highlighted.
        gridList.SelectedItems = selectedItems;
        HighlightShapes(GetCurrentlySelectedItems());
    }

    /// <summary>
    ///     Move up or down the selected items currently selected.
    /// </summary>
    private void MoveItem(bool up)
    {
        // Moving up walks items in ascending index order and moving down in descending order, so
        // each item shifts into a slot its neighbour has already vacated. With items at 2 and 3
        // moving up, 2 goes to 1 first, then 3 goes to 2; the other order would swap them with
        // each other.
        var itemsToMove = up ? GetCurrentlySelectedItems().OrderBy(item => item.index).ToList() : GetCurrentlySelectedItems().OrderByDescending(item => item.index).ToList();
        // Nothing selected means no change, so the divergence flag and move count stay as they
        // are.
        if (!itemsToMove.Any())
        {
            return;
        }
        foreach (var item in itemsToMove)
        {
            var index = item.index;
            ShapesInGrid.ChangeIndex(index, up ? index - 1 : index + 1);
        }

        divergedFromDefaultOrdering = true;
        RefreshGridList();
        analyticsMoveCount++;
    }

    /// <summary>
    ///     Move the selected items to the available drop down.
    /// </summary>
    private void RemoveItems()
    {
        var selectedItems = gridList.SelectedItems;
        // Delete-key presses also arrive here, so the button's enabled state is rechecked to block
        // removal of layout shapes.
        if (!removeButton.Enabled || selectedItems.Count < 1)
        {
            return;
        }
        // Capture the first selected position before removal, because RemoveItem may re-sort the
        // remaining items and shift indices.
        var indexOfFirstItem = gridList.Items.IndexOf(selectedItems[0]);
        foreach (TabOrderShapeGridListItem item in selectedItems)
        {
            item.TabOrderShape.IsAccessible = false;
            addButton.AddShape(item.TabOrderShape);
            ShapesInGrid.RemoveItem(item); // this may sort the shapes (and indices)
        }

        // Keep the selection at the same position, clamped to the new last row. For example,
        // removing the last two of five rows from index 3 leaves three rows, so row 2 is selected.
        // An empty grid gives -1, and the highlight is cleared instead.
        var itemIndex = Math.Min(indexOfFirstItem, ShapesInGrid.GridListItems.Length - 1);
        if (itemIndex >= 0)
        {
            RefreshGridList();
            gridList.SelectedItem = gridList.Items[itemIndex];
            gridList.Focus();
        }
        else
        {
            HighlightShapes(null);
            RefreshGridList();
        }
    }

    /// <summary>
    ///     Get the items in the tab order that are currently selected.
    /// </summary>
    private IList<(int index, TabOrderShape shape)> GetCurrentlySelectedItems() => gridList.SelectedItems.Cast<TabOrderShapeGridListItem>().Select(selectedItem => (ShapesInGrid.IndexOf(selectedItem), selectedItem.TabOrderShape)).ToList();

    /// <summary>
    ///     Update the grid list to show new order, and update controls.
    /// </summary>
    private void RefreshGridList()
    {
        gridList.UpdateGrid();
        SetControlStatus();
    }

    #endregion

    #region Shape Highlighting logic

    /// <summary>
    ///     When a shape is selected tab order, 
    ///     Layer the shape resides on - don't show on alternate layers, buttons, etc.
    /// </summary>
    private IShape GetHighlightShape(IShape shapeOnStage, TabOrderShape shape)
    {
        if (shapeOnStage != null)
        {
            // resolve if highlighting part of any layer
            if (shapeOnStage.Slide is ISubSlide || shape.ImmediateParentContainer is ISubSlide)
            {
                // Only highlight if the shape / layer's container is visible (in view) or selected (a part of)
                if (!IsLayerSelectedOrVisible(shapeOnStage.Slide as ISubSlide ?? shape.ImmediateParentContainer as ISubSlide))
                {
                    shapeOnStage = null;
                }
            }
        }
        return shapeOnStage;
    }

    /// <summary>
    ///     Highlights the shapes on the stage for the selected tab order items; clears the highlight when nothing is selected.
    /// </summary>
    private void HighlightShapes(IList<(int index, TabOrderShape shape)> selectedItems)
    {
        if (selectedItems == null || !selectedItems.Any())
        {
            ((ITrigger)ProjectProvider.CurrentSlide).HighlightShape(null);
        }
        else
        {
            //coordinate which actual shape to highlight (not just the backing shape, but the layer shape if in a layer context)
            var shapes = selectedItems.Select(item => GetHighlightShape(item.shape.GetShape(), item.shape)).Where(shape => shape != null).ToList();
            ((ITrigger)ProjectProvider.CurrentSlide).HighlightShapes(shapes);
        }
    }

    private bool IsLayerSelectedOrVisible(ISubSlide layer)
    {
        var timeManager = layer.AsITimeManager;
        return timeManager.TimeManagerVisible || timeManager.TimeManagerController.SelectedTimeManager == timeManager;
    }

    #endregion
}
