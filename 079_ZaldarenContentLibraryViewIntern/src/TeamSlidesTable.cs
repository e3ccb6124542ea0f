/*
 * Shows team slide items in a table, either as projects or grouped by template id under section
 * headers, depending on the display mode combo box. The items' Updated event reloads the layers,
 * and the reload is marshalled onto the UI thread when the event is raised on another thread. In
 * project mode, each item can start a drag that stores its bitmap in DragBitmap, which the pane
 * reads for its cursor image, and sends the item's Id as the drag data.
 */
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using Zaldaren.Collections.Generic;
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Windows.Forms.Metro;
using System;

namespace Zaldaren.ContentLibrary.View.Internal;

internal sealed class TeamSlidesTable : Table
{
    private const float AspectRatio = 4 / 3f;
    private readonly IDisplayModeComboBox displayModeComboBox;
    private readonly ITabFocusManager tabFocusManager;
    private readonly Func<string, string> groupNameFunc;
    private readonly Func<string> noResultsTextFunc;

    public TeamSlidesTable(
        IItems items,
        IMarquee marquee,
        IZoomLevel zoomLevel,
        IMetroColorTable colorTable,
        IViewOptions viewOptions,
        ISelection<string> selection,
        IDisplayModeComboBox displayModeComboBox,
        ITabFocusManager tabFocusManager,
        Func<string, string> groupNameFunc,
        Func<string> noResultsTextFunc) : base(
        () => items,
        marquee,
        zoomLevel,
        colorTable,
        viewOptions,
        selection)
    {
        this.displayModeComboBox = displayModeComboBox;
        this.tabFocusManager = tabFocusManager;
        this.groupNameFunc = groupNameFunc;
        this.noResultsTextFunc = noResultsTextFunc;
        // Invoke blocks the raising thread until LoadLayers has run on the UI thread.
        items.Updated += (_, _) =>
        {
            if (this.InvokeRequired)
            {
                this.Invoke(this.LoadLayers);
            }
            else
            {
                this.LoadLayers();
            }
        };
    }

    public Drawing.Imaging.BitmapPrimitive DragBitmap { get; private set; }
    protected override int MaxItemWidthPixels => 400;
    /// <summary>
    /// Keeps items at 4:3; a 400-pixel column gives (int)(400 / 1.333...) = 300.
    /// </summary>
    protected override int ItemHeightPixels => (int)(this.ColumnWidthPixels / AspectRatio);

    /// <summary>
    /// Builds a one-click left-button event at Control.MousePosition, passed as is, so the pane can
    /// end the table's mouse handling.
    /// </summary>
    public void OnMouseUp() => this.OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, MousePosition.X, MousePosition.Y, 0));

    protected override void AddItems(IEnumerable<IItem> items, ICollection<Layer> selectedLayers)
    {
        // Reuses the sequence when it is already an array, so it is enumerated only once.
        var itemsArray = items as IItem[] ?? items.ToArray();
        if (this.displayModeComboBox.Selected == DisplayMode.Project)
        {
            this.AddItemsToLayers(itemsArray, selectedLayers);
        }
        else
        {
            // Cast throws if any item is not an ITeamSlideItem. GroupBy keeps the order in which
            // template ids first appear, and groupNameFunc turns each id into its header text.
            foreach (var group in itemsArray.Cast<ITeamSlideItem>().GroupBy(item => item.TemplateId))
            {
                var groupItems = group.ToList();
                if (!groupItems.Any())
                {
                    continue;
                }
                this.Layers.Add(new TableHeader(this, this.ColorTable, this.groupNameFunc(group.Key)));
                this.AddItemsToLayers(groupItems, selectedLayers);
            }
        }
    }

    protected override TableItem CreateItem(IItem item)
    {
        if (this.displayModeComboBox.Selected == DisplayMode.Project)
        {
            var teamSlidesTableItem = new TeamTemplateTableItem(this, item, this.ColorTable, this.tabFocusManager);
            teamSlidesTableItem.DragStarted += (_, _) =>
            {
                // Set before DoDragDrop, which runs the drag loop before returning, so the pane's
                // drag handlers can read the bitmap during the drag.
                this.DragBitmap = item.BitmapPrimitive;
                this.DoDragDrop(((ITeamSlidesItem)item).Id, DragDropEffects.Move);
            };
            return teamSlidesTableItem;
        }
        // Outside project mode, items get tool tips but no drag handler.
        return new TooltipTableItem(this, item, this.ColorTable, this.tabFocusManager);
    }

    protected override NoResultsLayer CreateNoResultsLayer() => new TeamSlidesNoResultsLayer(this, this.noResultsTextFunc);

    protected override void OnMouseMove(MouseEventArgs e)
    {
        // While the application-wide wait cursor is on, mouse moves are not passed to the base
        // table, so hover handling pauses.
        if (Application.UseWaitCursor)
        {
            return;
        }
        base.OnMouseMove(e);
    }
}
