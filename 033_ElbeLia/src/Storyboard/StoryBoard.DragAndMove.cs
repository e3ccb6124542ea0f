/*
 * Lays storyboard items out as a diagram, pans the view while dragging, keeps drag and selection
 * state, and moves slides between positions and scenes while relinking their navigation triggers.
 * RecurseScene positions a scene's primary slide and then each remaining slide to the right of the
 * rightmost placed item. It hands each slide to RecurseItems, which records StoryBoardLine
 * connectors and lays the jump targets out as a row beneath their source. One placeditems set is
 * shared across the whole pass so that positioned items are skipped later, and CenterItems then
 * shifts the result horizontally. SetDragItem, HasExceededDragThreshold, RestoreDragItems and
 * ClearDragItem share the drag fields, while MoveSlide and MoveSlideToScene edit scene slide
 * collections inside an undo grouping with updating held true until UpdatingComplete.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Publish.Player.Toc.Model;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Model;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Windows.Forms.Metro;
using Action = Zaldaren.Design.Triggers.Action;

using ViewType = Zaldaren.Design.UI.ViewType;
namespace ElbeLia.Storyboard;

public sealed partial class StoryBoard : Control, IZoomControl, IStoryBoard, ISlideListControl, ISlideCommands,
    IClipboard, ITableOfContentsProvider, ISelectedSlideCountProvider
{
    #region Method

    /// <summary>
    /// Places one scene at (x, y). If the scene has a primary slide, that slide goes first;
    /// otherwise the scene item itself is positioned. Each slide of the group that is not yet in
    /// placeditems is then put to the right of the rightmost placed item of the scene. The scene is
    /// added to placeditems and resized only after all of its slides have positions.
    /// </summary>
    private void RecurseScene(IStoryBoardItem sceneitem, int x, int y, HashSet<IStoryBoardItem> placeditems,
        StoryBoardLinkType linktype)
    {
        // scene
        var primaryslideitem = PrimarySlideForScene(sceneitem);
        var slides = SlideItemsInGroup(sceneitem.Guid);
        if (primaryslideitem != null)
        {
            // Scenes are separated vertically unless there is only one. For example, with
            // ZoomedSpacing 10 and a Spacing constant of 30, the gap is Math.Min(40, 30) = 30.
            var sceneSpacing = SingleScene
                ? 0
                : Math.Min(ZoomedSpacing * 4, StoryBoardConstants.Spacing);

            y += sceneSpacing;
            // The primary slide is placed with a null parent. The recursion then places every
            // slide it links to beneath it, so those slides are already in placeditems when the
            // loop below reaches them.
            RecurseItems(null, primaryslideitem, x, y, placeditems, linktype);
        }
        else
        {
            // With no primary slide there is nothing to anchor the scene, so the scene item itself
            // is placed half a spacing higher.
            y -= HalfZoomedSpacing;
            sceneitem.SetXy(x, y);
        }

        foreach (var slideitem in slides)
        {
            // Slides already positioned, for example because a trigger reached them during an
            // earlier recursion, keep the position they were given.
            if (placeditems.Contains(slideitem))
            {
                continue;
            }

            // can we put this to the right of another
            var item = FindMostRightPlaceItemInScene(placeditems, sceneitem);
            // When the slide has more than one internal child, the width of its children's block
            // beyond the rightmost item's width is split so the slide sits near the block's
            // middle. Example: 3 children with total width 300, ZoomedSpacing 20, rightmost item
            // width 100 gives an extent of 340, extra space 240, and x = item.Right + 20 + 120.
            if (item != null)
            {
                var childrenExtent = MyChildrenExtent(placeditems, slideitem, StoryBoardLinkType.LinkTypeInternal);
                if (childrenExtent.ItemCount <= 1)
                {
                    x = item.Right + ZoomedSpacing;
                }
                else
                {
                    // Distribute the extra space around this node, so wide children don't cause double-centering.
                    // The children's extent is their widths plus the gaps between them.
                    var extentWidth = childrenExtent.TotalChildrenWidth + (childrenExtent.ItemCount - 1) * ZoomedSpacing;
                    var extraSpace = Math.Max(0, extentWidth - item.Width);
                    x = item.Right + ZoomedSpacing + extraSpace / 2;
                }

                // The slide is aligned with the top of the rightmost item. The next lookup may
                // replace y again, but it never changes x.
                y = item.Top;
            }

            item = FindTopRightPlacedItemInScene(placeditems, sceneitem);
            if (item != null)
            {
                y = item.Top;
            }

            // When the slide has more than one child trigger of this link type, x is reset to the
            // rightmost item's Right plus half their combined width. This replaces the x computed
            // above and adds no ZoomedSpacing. For widths of 100 and 120, x = Right + 110.
            var feedbackitems = slideitem.ChildTriggers(linktype);
            if (feedbackitems.Count > 0)
            {
                item = FindMostRightPlaceItemInScene(placeditems, sceneitem);
                if (item != null && feedbackitems.Count > 1)
                {
                    var space = feedbackitems.Sum(t => t.Item.Location.Width);
                    x = item.Right + space / 2;
                }
            }

            // Only internal jump targets count here, and only those that are neither feedback
            // items nor already placed. With two such targets of width 100, ZoomedSpacing 20 and a
            // slide width of 100, space = Max(0, 200 + 20 - 100) = 120 and x = Right + 20 + 60.
            var retrytriggers = slideitem.GetTriggersOfEventType(StoryBoardLinkType.LinkTypeInternal);
            var retryitems = GetJumpToItems(slideitem, retrytriggers, false);
            if (retryitems != null && retryitems.Count > 0)
            {
                var count = 0;
                var width = 0;
                foreach (var retryitem in retryitems)
                {
                    if (!feedbackitems.Contains(retryitem) && !placeditems.Contains(retryitem.Item))
                    {
                        count++;
                        width += retryitem.Item.Location.Width;
                    }
                }

                item = FindMostRightPlaceItemInScene(placeditems, sceneitem);
                if (item != null && count > 1)
                {
                    var space = Math.Max(0, width + (count - 1) * ZoomedSpacing - slideitem.Location.Width);
                    x = item.Right + ZoomedSpacing + space / 2;
                }
            }

            // Every non-primary slide is recorded with the primary slide as its parent item, even
            // when the primary slide is null.
            RecurseItems(primaryslideitem, slideitem, x, y, placeditems, linktype);
        }

        if (!placeditems.Contains(sceneitem))
        {
            placeditems.Add(sceneitem);
        }

        sceneitem.UpdateSize();
    }

    /// <summary>
    /// Positions thisitem and records one connector per trigger of linktype. Its unplaced jump
    /// targets are then laid out as one row three spacings below its bottom, with a recursive call
    /// for each. SetXy runs even when the item was already placed, so a repeat visit moves it.
    /// ParentItem is set only on the first visit.
    /// </summary>
    private void RecurseItems(IStoryBoardItem parentitem, IStoryBoardItem thisitem, int x, int y,
        HashSet<IStoryBoardItem> placeditems, StoryBoardLinkType linktype)
    {
        thisitem.SetXy(x, y);
        if (!placeditems.Contains(thisitem))
        {
            thisitem.ParentItem = parentitem;
            placeditems.Add(thisitem);
        }

        var triggerstoprocess = thisitem.GetTriggersOfEventType(linktype);
        if (triggerstoprocess is { Count: > 0 })
        {
            // first group slide triggers together
            var jumpitems = GetJumpToItems(thisitem, triggerstoprocess, false);
            var linkcount = 0;
            // One line is created per jump target. Its index among the siblings and the sibling
            // total are passed so the line knows where it stands in the group. Next-button
            // triggers are drawn as next-slide links and all others as branching links.
            foreach (var jumpitem in jumpitems)
            {
                var type = StoryBoardActions.ActionBranching;
                if (jumpitem.Trigger.Data.OnStringEvent.Equals("OnNextButtonClick", StringComparison.OrdinalIgnoreCase))
                {
                    type = StoryBoardActions.ActionNextSlide;
                }

                var line = new StoryBoardLine(this, thisitem, jumpitem.Item, type, jumpitem.Trigger, linkcount,
                    jumpitems.Count);
                Lines.Add(line);
                linkcount++;
            }

            // When no trigger resolves to a jump target, each trigger gets a line with a null
            // target, which is also kept in BranchLines. Feedback sub-slide triggers are skipped,
            // so linkcount can end below the total passed to the lines.
            if (jumpitems.Count == 0 && triggerstoprocess.Count > 0)
            {
                linkcount = 0;
                foreach (var trigger in triggerstoprocess)
                {
                    if (OnFeedbackSubSlide(trigger.ITrigger))
                    {
                        continue;
                    }

                    var line = new StoryBoardLine(this, thisitem, null, StoryBoardActions.ActionNextSlide, trigger,
                        linkcount, triggerstoprocess.Count);
                    Lines.Add(line);
                    thisitem.BranchLines.Add(line);
                    linkcount++;
                }
            }
            
            

            // Place the unplaced jump-to items as one block below this item.
            var itemstoprocess = GetUnplacedItemsInList(placeditems, jumpitems, linktype);
            // ParentItem is set to thisitem here, which overrides the parent recorded by any
            // earlier visit.
            if (itemstoprocess.Count > 0)
            {
                var downY = thisitem.Bottom + ZoomedSpacing * 3;
                var downX = thisitem.Left;
                var sumItemW = 0;
                var sumChildrenGap = 0;
                // Every child is added to placeditems before any of them is recursed into. This
                // keeps a sibling that is reachable from another sibling's subtree from being laid
                // out twice. The loop also sums the ItemCount and TotalChildrenWidth that
                // MyChildrenExtent reports for each child.
                foreach (var itemToProcess in itemstoprocess)
                {
                    itemToProcess.ParentItem = thisitem;
                    placeditems.Add(itemToProcess);
                    var childrenExtent = MyChildrenExtent(placeditems, itemToProcess, linktype);
                    sumItemW += childrenExtent.ItemCount;
                    sumChildrenGap += childrenExtent.TotalChildrenWidth;
                }

                // Combined gap for the horizontal child block; shift spine left by half of it.
                var blockShift = 0;
                // The row starts left of this item by half the block width minus half this item's
                // width. Example: sumChildrenGap 300, sumItemW 3, ZoomedSpacing 20 and item width
                // 100 give blockShift (300 + 40) / 2 - 50 = 120, so downX = Left - 120.
                if (sumItemW > 1)
                {
                    blockShift = (sumChildrenGap + (sumItemW - 1) * ZoomedSpacing) / 2;
                    blockShift -= thisitem.Location.Width / 2;
                }

                downX -= blockShift;
                // A single child sits directly under its parent whatever its subtree's width.
                if (itemstoprocess.Count == 1)
                {
                    downX = thisitem.Left;
                }

                foreach (var itemToProcess in itemstoprocess)
                {
                    var childrenExtent = MyChildrenExtent(placeditems, itemToProcess, linktype);
                    var childCount = childrenExtent.ItemCount;
                    var childrenWidth = childrenExtent.TotalChildrenWidth;
                    var preAdvance = 0;
                    // The pre-advance applies only when the row has several siblings, but the
                    // post-advance applies whenever the child has several children. Example: child
                    // width 100, children width 300 over 3, ZoomedSpacing 20. Both advances are
                    // 170 - 50 = 120, so the next child starts 120 + 100 + 20 + 120 = 360 to the
                    // right of the previous downX.
                    if (childCount > 1 && itemstoprocess.Count > 1)
                    {
                        // Reserve room to the left of this child's subtree before it is placed.
                        preAdvance = (childrenWidth + (childCount - 1) * ZoomedSpacing) / 2;
                        preAdvance -= itemToProcess.Location.Width / 2;
                        downX += preAdvance;
                    }

                    RecurseItems(thisitem, itemToProcess, downX, downY, placeditems, linktype);

                    var postAdvance = 0;
                    if (childCount > 1)
                    {
                        postAdvance = (childrenWidth + (childCount - 1) * ZoomedSpacing) / 2;
                        postAdvance -= itemToProcess.Location.Width / 2;
                    }

                    downX += itemToProcess.Location.Width + ZoomedSpacing + postAdvance;
                }
            }
        }
    }

    /// <summary>
    /// Collects the distinct jump targets that are not yet placed and whose link type matches, or
    /// every such target when LinkTypeAll is asked for. Returning a set removes duplicates when
    /// several triggers point at the same item.
    /// </summary>
    private HashSet<IStoryBoardItem> GetUnplacedItemsInList(HashSet<IStoryBoardItem> placeditems,
        List<StoryBoardTriggerItem> list, StoryBoardLinkType linktype)
    {
        var result = new HashSet<IStoryBoardItem>();
        foreach (var storyBoardline in list)
        {
            if (placeditems.Contains(storyBoardline.Item))
            {
                continue;
            }

            if (result.Contains(storyBoardline.Item))
            {
                continue;
            }

            if (linktype == StoryBoardLinkType.LinkTypeAll || storyBoardline.LinkType == linktype)
            {
                result.Add(storyBoardline.Item);
            }
        }

        return result;
    }

    /// <summary>
    /// Shifts all items and lines horizontally so that their bounding rectangle is centred in the
    /// client area. A vertical scrollbar's width is reserved when the content is taller than the
    /// control. Example: client width 800, items width 400 at Left 50, no scrollbar gives an offset
    /// of (800 - 400) / 2 - 50 = 150. Nothing is moved while the client rectangle is empty.
    /// </summary>
    private void CenterItems()
    {
        if (ClientRectangle == Rectangle.Empty)
        {
            return;
        }

        var itemsRect = ItemsRect(true);
        // When the items fill the available width, a margin of two spacings is added on each side.
        // In the left-aligned case below, this leaves the leftmost item two spacings from the
        // edge.
        if (itemsRect.Width >= ClientRectangle.Width - (itemsRect.Width > ClientRectangle.Width ? vscroll.Width : 0))
        {
            itemsRect.Inflate(ZoomedSpacing * 2, 0);
        }

        var offset = (ClientRectangle.Width - itemsRect.Width -
                      (itemsRect.Height > ClientRectangle.Height ? vscroll.Width : 0)) /
                     2;
        offset -= itemsRect.Left;

        // When the content is wider than the available width, centring would give a negative
        // margin. The content is therefore left-aligned at the inflated edge, and lastHscroll is
        // reset to -1.
        if (ClientRectangle.Width - itemsRect.Width -
            (itemsRect.Height > ClientRectangle.Height ? vscroll.Width : 0) < 0)
        {
            offset = -itemsRect.Left;
            lastHscroll = -1;
        }

        // Scene items that contain slides are not shifted directly. Their sizes are recomputed by
        // UpdateSceneSizes after everything else has moved.
        foreach (var desc in Items)
        {
            // don't offset scene items that have slides
            if (!desc.IsScene || SlideItemsInGroup(desc.Guid).Count == 0)
            {
                desc.Left += offset;
            }
        }

        foreach (var desc in Lines)
        {
            desc.Offset(offset, 0);
        }

        UpdateSceneSizes();
    }

    /// <summary>
    /// Recomputes the size of every scene item, and only scene items.
    /// </summary>
    private void UpdateSceneSizes()
    {
        foreach (var desc in Items)
        {
            if (desc.IsScene)
            {
                desc.UpdateSize();
            }
        }
    }

    /// <summary>
    /// Scenes are deleted through the DeleteSelectedScenes command and slides through DeleteSlides.
    /// The editing context is refreshed after either path.
    /// </summary>
    private void DeleteSelected()
    {
        var item = this.SelectedItem;
        if (item == null)
        {
            return;
        }

        if (item.IsScene)
        {
            Command.GetCommand("DeleteSelectedScenes").Execute();
        }
        else
        {
            DeleteSlides();
        }

        MainFormBase.Current.UpdateEditingContext();
    }

    /// <summary>
    /// Returns true while either the storyboard or the control is being disposed.
    /// </summary>
    private bool ClosingProject()
    {
        if (StoryDisposing || Disposing)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Pans by the mouse movement since the previous call, storing each new position in
    /// mousecapturepoint so the moves do not add up. Each scrollbar is clamped to its Minimum and
    /// Maximum. Example: capture X 200 and e.X 180 give diff 20, which raises the horizontal value
    /// by 20, so dragging left scrolls right.
    /// </summary>
    private void DoDragScroll(MouseEventArgs e)
    {
        if (hscroll.Visible)
        {
            var diff = mousecapturepoint.X - e.X;
            mousecapturepoint.X = e.X;
            if (diff > 0)
            {
                if (hscroll.Value + diff > hscroll.Maximum)
                {
                    SetHScrollbarValue(hscroll.Maximum);
                }
                else
                {
                    SetHScrollbarValue(hscroll.Value + diff);
                }
            }
            else
            {
                if (hscroll.Value + diff < hscroll.Minimum)
                {
                    SetHScrollbarValue(hscroll.Minimum);
                }
                else
                {
                    SetHScrollbarValue(hscroll.Value + diff);
                }
            }
        }

        if (vscroll.Visible)
        {
            var diff = mousecapturepoint.Y - e.Y;
            mousecapturepoint.Y = e.Y;
            if (diff > 0)
            {
                if (vscroll.Value + diff > vscroll.Maximum)
                {
                    SetVScrollbarValue(vscroll.Maximum);
                }
                else
                {
                    SetVScrollbarValue(vscroll.Value + diff);
                }
            }
            else
            {
                if (vscroll.Value + diff < vscroll.Minimum)
                {
                    SetVScrollbarValue(vscroll.Minimum);
                }
                else
                {
                    SetVScrollbarValue(vscroll.Value + diff);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds dragitems from the multi-selected slides and adds the clicked item when it is
    /// missing and its Guid is not empty; dragitemindex is set only in that case. item must not be
    /// null, because its Location is read unconditionally. dragStarted stays false until the mouse
    /// leaves the drag threshold.
    /// </summary>
    private void SetDragItem(IStoryBoardItem item, int X, int Y)
    {
        if (dragitems != null)
        {
            dragitems.Clear();
            dragitems = null;
        }

        dragitems = MultiSelectedSlideItems();
        if (dragitems.IndexOf(item) == -1 && item != null && item.Guid != Guid.Empty)
        {
            dragitems.Add(item);
            dragitemindex = dragitems.Count - 1;
        }

        if (dragitems != null)
        {
            // record all the location so we can restore if drop item is null
            foreach (var desc in dragitems)
            {
                // Stored so that RestoreDragItems can move every dragged item back when a drop
                // does not happen.
                desc.BeforeDragPoint = new Point(desc.Left, desc.Top);
            }
        }

        dragstart = item.Location;
        // dragoffset is the cursor's position inside the item, so the item keeps the same grip
        // point while it follows the mouse.
        dragoffset = new Point(X - item.Left, Y - item.Top);
        dragMouseDownPoint = new Point(X, Y);
        dragStarted = false;
    }

    /// <summary>
    /// Resets every piece of drag state, including the drop target, the above-or-below flag and the
    /// scroll-into-view target. Clearing BeforeDragPoint and nulling dragitems makes a later
    /// RestoreDragItems do nothing. Pass redraw false to skip the invalidate.
    /// </summary>
    private void ClearDragItem(bool redraw = true)
    {
        dragoffset = Point.Empty;
        dragMouseDownPoint = Point.Empty;
        dropabove = false;
        dragstart = Rectangle.Empty;
        dragStarted = false;

        if (dragitems != null)
        {
            foreach (var desc in dragitems)
            {
                desc.BeforeDragPoint = Point.Empty;
            }

            dragitems.Clear();
        }

        dragitems = null;
        dropitem = null;
        dragitemindex = -1;
        ScrollIntoViewitem = null;
        ScrollIntoViewPoint = Point.Empty;

        if (redraw)
        {
            InvalidateSB();
        }
    }

    /// <summary>
    /// The box has the system drag size and is centred on the mouse-down point. Rectangle.Contains
    /// excludes the right and bottom edges: with DragSize 4x4 and a press at (100, 100), the box
    /// covers x 98 to 101, so moving to x 102 starts the drag.
    /// </summary>
    private bool HasExceededDragThreshold(Point mouseLocation)
    {
        // Dragging may begin if the mouse moves outside the rectangle.
        var dragsize = SystemInformation.DragSize;
        var dragBox = new Rectangle(dragMouseDownPoint.X - dragsize.Width / 2,
            dragMouseDownPoint.Y - dragsize.Height / 2,
            dragsize.Width, dragsize.Height);

        return !dragBox.Contains(mouseLocation);
    }

    /// <summary>
    /// Moves each dragged item back to its recorded position when it has changed. An item whose
    /// recorded point is Point.Empty is skipped, including one that really started at (0, 0).
    /// EndZoom runs in finally, so it is paired with BeginZoom even if a setter throws.
    /// </summary>
    private void RestoreDragItems()
    {
        if (dragitems == null)
        {
            return;
        }

        BeginZoom();

        try
        {
            foreach (var desc in dragitems)
            {
                if (desc.BeforeDragPoint != Point.Empty && desc.BeforeDragPoint != new Point(desc.Left, desc.Top))
                {
                    desc.Left = desc.BeforeDragPoint.X;
                    desc.Top = desc.BeforeDragPoint.Y;
                }
            }
        }
        finally
        {
            EndZoom(true);
        }
    }

    /// <summary>
    /// Acts only when neither Control nor Shift is held. A left click with several slides selected
    /// clears both multi-selection and Selected flags, and drag state is reset. In slide view the
    /// selection follows the current slide. Otherwise the item under the mouse is selected only
    /// when nothing is already selected.
    /// </summary>
    private void CheckControlShiftAfterMouseUp(MouseEventArgs e)
    {
        var point = new Point(e.X, e.Y);
        var item = FindItemAtPoint(point);

        if (!ControlPressed && !ShiftPressed)
        {
            if (e.Button == MouseButtons.Left && MultiSelectedSlides().Count > 1)
            {
                ClearMultiSelected(true);
            }

            ClearDragItem(true);
            InvalidateSB();

            if (Command.View == ViewType.Slide)
            {
                if (ProjectProvider.CurrentSlide != null)
                {
                    SetSelectedItem(FindItemByGuid(ProjectProvider.CurrentSlide.Guid));
                }
            }
            else if (SelectedItem == null)
            {
                SetSelectedItem(item);
            }

            FormatterContext.Slides = MultiSelectedSlides();
        }
    }

    /// <summary>
    /// Maps each multi-selected slide item's Guid to whether it is multi-selected or selected.
    /// Hashtable.Add throws if the same Guid appears twice.
    /// </summary>
    private Hashtable SaveSelection()
    {
        var items = MultiSelectedSlideItems();
        var table = new Hashtable();
        if (items != null)
        {
            foreach (var desc in items)
            {
                table.Add(desc.Guid, (desc.MultiSelected || desc.Selected));
            }
        }

        return table;
    }

    /// <summary>
    /// Saves the selection, and re-lays-out the items when a drag item exists. It then restores the
    /// scroll positions and reapplies the saved selection flags by Guid once invalidation has
    /// ended.
    /// </summary>
    private void AfterMouseUp()
    {
        var table = SaveSelection();
        BeginInvalidate();
        try
        {
            var vscrollvalue = vscroll.Value;
            var vscrollMax = vscroll.Maximum;
            var hscrollvalue = hscroll.Value;

            try
            {
                if (DragItem != null)
                {
                    PositionItems();
                    RefreshScrollBars(true);
                }
               
            }
            finally
            {
                if (DragItem == null)
                {
                    // Without a drag item, each saved value is clamped to the current maximum in
                    // case the range shrank.
                    SetHScrollbarValue(Math.Min(hscrollvalue, hscroll.Maximum));
                    SetVScrollbarValue(Math.Min(vscrollvalue, vscroll.Maximum));
                }
                else
                {
                    // don't reset the scroll if were at max
                    if (hscroll.Maximum == hscrollvalue)
                    {
                        SetHScrollbarValue(hscrollvalue);
                    }

                    // restore the vscroll value unless we are at bottom the maximum value
                    if (vscroll.Maximum == vscrollMax)
                    {
                        SetVScrollbarValue(vscrollvalue);
                    }
                    else
                    {
                        ScrollIntoView();
                    }
                }
            }
        }
        finally
        {
            EndInvalidate();
        }

        LoadSelection(table);
    }

    /// <summary>
    /// Items whose Guid no longer resolves are skipped. Because the saved flag is MultiSelected or
    /// Selected, an item that was only selected comes back as multi-selected.
    /// </summary>
    private void LoadSelection(Hashtable table)
    {
        if (table == null)
        {
            return;
        }

        var e = table.GetEnumerator();
        while (e.MoveNext())
        {
            var guid = (Guid)e.Key;
            var item = FindItemByGuid(guid);
            if (item != null)
            {
                item.MultiSelected = (bool)e.Value;
            }
        }
    }

    /// <summary>
    /// Passing true also clears the single-selection flag. The multi-selection change is announced
    /// even when nothing was selected.
    /// </summary>
    public void ClearMultiSelected(bool clearselected = false)
    {
        foreach (var item in Items)
        {
            item.MultiSelected = false;
            if (clearselected)
            {
                item.Selected = false;
            }
        }

        NotifyMultiSelectionChange();
    }
	
	/// <summary>
	/// Only sets the flag; nothing else happens here.
	/// </summary>
	public void NotifyProjectModified()
    {
        projectModified = true;
    }
	
	/// <summary>
	/// Items that are not slides are always deselected. The change is announced only when more than
	/// one slide is passed, so passing zero or one slide updates the flags silently.
	/// </summary>
	public void MultiSelectSlides(IReadOnlyList<ISlide> slides)
    {
        foreach (var item in Items)
        {
            if (item is StoryBoardSlideItem storyBoardSlideItem)
            {
                item.MultiSelected = slides.Contains(storyBoardSlideItem.Slide);
            }
            else
            {
                item.MultiSelected = false;
            }
        }

        if (slides.Count > 1)
        {
            NotifyMultiSelectionChange();
        }
    }

    /// <summary>
    /// Builds a rectangle from the selected item's top-left corner to point. Example: selected at
    /// (100, 50) and point (40, 200) give (40, 50, 60, 150). Items rejected by the predicate lose
    /// both flags; the rest are multi-selected when their Location intersects the rectangle.
    /// </summary>
    private void ShiftSelectItems(Point point, Predicate<IStoryBoardItem> selectionPredicate)
    {
        if (SelectedItem == null)
        {
            return;
        }

        var selectedpoint = new Point(SelectedItem.Left, SelectedItem.Top);
        var selectX = Math.Min(selectedpoint.X, point.X);
        var selectY = Math.Min(selectedpoint.Y, point.Y);
        var selectWidth = Math.Max(selectedpoint.X, point.X) - selectX;
        var selectHeight = Math.Max(selectedpoint.Y, point.Y) - selectY;
        var selectrect = new Rectangle(selectX, selectY, selectWidth, selectHeight);

        foreach (var item in Items)
        {
            if (!selectionPredicate(item))
            {
                item.MultiSelected = false;
                item.Selected = false;

                InvalidateSB(item.TotalHitRectangle);
                continue;
            }

            item.MultiSelected = item.Location.IntersectsWith(selectrect);
            InvalidateSB(item.TotalHitRectangle);
        }

        NotifyMultiSelectionChange();
    }

    /// <summary>
    /// Moves the dragged slides relative to dropitem and relinks navigation triggers so the slide
    /// chain stays connected. All changes are recorded in one undo grouping. The table of contents
    /// order is captured before and after so that a delta can be applied. Nothing happens without a
    /// drag item, without a drop target, or when an item is dropped on itself.
    /// </summary>
    private void MoveSlide()
    {
        if (DragItem == null)
        {
            return;
        }

        if (dropitem == null)
        {
            return;
        }

        if (dropitem == DragItem)
        {
            return;
        }

        var tocDelta = new TocDelta
        {
            OriginalTocOrder = GetTocOrder(),
            OldSlideToSceneMap = new Dictionary<Guid, Guid>()
        };

        var slides = new List<ISlide>();
        foreach (var desc in dragitems)
        {
            var slide = FindSlideByGuid(desc.Guid);
            if (slide == null)
            {
                continue;
            }

            slides.Add(slide);

            // Slides that cannot be found are left out. Slides without a scene map to Guid.Empty,
            // and a Guid dragged twice would make Add throw.
            tocDelta.OldSlideToSceneMap.Add(desc.Guid, slide.Scene?.Guid ?? Guid.Empty);
        }

        using (var group = project.UndoManager.BeginUndoGrouping(Resources.TransactionMoveSlide))
        {
            // updating stays true for the whole move and is reset in finally, whatever path leaves
            // the loop.
            updating = true;
            try
            {
                group.AddToken(this);
                var count = 0;
                if (Project != null && Project.TableOfContents != null)
                {
                    group.Add(Project.TableOfContents);
                }

                // find our slide
                var dropslide = FindSlideByGuid(dropitem.Guid);
                // The dragged items are processed from last to first. With index-0 inserts into a
                // scene, [A, B, C] becomes C, then B C, then A B C, which keeps the dragged order.
                // A return inside the loop leaves earlier moves in place and skips the TOC delta
                // and notifications that follow the using block.
                for (var a = dragitems.Count - 1; a >= 0; a--)
                {
                    var item = dragitems[a];
                    if (item.Guid == Guid.Empty)
                    {
                        return;
                    }

                    var slide = FindSlideByGuid(item.Guid);
                    if (slide == null && dropslide == null && !dropitem.IsScene)
                    {
                        return;
                    }

                    var scene = FindSceneByGuid(item.ParentGuid);
                    // The target scene is either the dropped-on scene itself or the scene that
                    // owns the dropped-on slide.
                    var dropscene = FindSceneByGuid(dropitem.IsScene ? dropitem.Guid : dropitem.ParentGuid);
                    if (scene == null || dropscene == null)
                    {
                        return;
                    }

                    var slideHasTrigger = slide?.HasNavigationTrigger ?? false;
                    var dropslideHasTrigger = dropslide?.HasNavigationTrigger ?? false;

                    // Dropping on a scene makes the slide the first slide of that scene. Its
                    // trigger becomes a specific jump to its existing target. The former parent,
                    // when it is not the drop slide, takes over the slide's old target and so
                    // skips the moved slide.
                    if (dropitem.IsScene)
                    {
                        if (slideHasTrigger)
                        {
                            group.Add(slide.NavigationTrigger);
                            slide.NavigationTrigger.Data.Action = Action.jumpToSlide;
                            slide.NavigationTrigger.Data.ActionSubType = ActionSubType.Specific;
                        }

                        if (item.ParentItem != null)
                        {
                            var jumpto = slideHasTrigger ? slide.NavigationTrigger.Data.JumpToSlideGuid : Guid.Empty;
                            var parentslide = FindSlideByGuid(item.ParentItem.Guid);
                            if (parentslide != null)
                            {
                                if (parentslide != dropslide)
                                {
                                    if (parentslide.HasNavigationTrigger)
                                    {
                                        group.Add(parentslide.NavigationTrigger);
                                        parentslide.NavigationTrigger.Data.JumpToSlideGuid = jumpto;
                                        parentslide.NavigationTrigger.Data.Action = Action.jumpToSlide;
                                    }
                                }
                            }
                        }

                        if (scene != dropscene)
                        {
                            group.Add(scene.Slides);
                            group.Add(dropscene.Slides);
                            // Both branches remove and re-add the slide inside a MoveTo batch. The
                            // using declaration ends with the else block, so the two behave the
                            // same.
                            if (dragitems.Count == 1)
                            {
                                using (new BatchOperation("MoveTo", project))
                                {
                                    scene.Slides.Remove(slide);
                                    dropscene.Slides.Add(slide);
                                }
                            }
                            else
                            {
                                using var _ = new BatchOperation("MoveTo", project);
                                scene.Slides.Remove(slide);
                                dropscene.Slides.Add(slide);
                            }
                        }

                        dropscene.Slides.MoveTo(slide, 0);
                    }
                    else
                    {
                        // Dropping below a slide means placing after it. Only the first and last
                        // dragged slides relink: the drop slide points at the moved block, the
                        // block points to the drop slide's old target (unless that is the block
                        // itself), and the parent, when not the drop slide, skips over the moved
                        // slide.
                        if (dropslide.Index < slide.Index || scene != dropscene)
                        {
                            // When dropping below an earlier slide or into another scene, the
                            // slide is inserted right after the drop slide. Example: drop slide at
                            // index 2, moved slide ends at index 3.
                            if (!dropabove)
                            {
                                // count advances only for cross-scene moves. Within one scene
                                // every dragged slide therefore has count 0 and runs this
                                // relinking.
                                if (count == 0 || count == dragitems.Count - 1)
                                {
                                    if (slideHasTrigger)
                                    {
                                        group.Add(slide.NavigationTrigger);
                                    }

                                    if (dropslideHasTrigger)
                                    {
                                        group.Add(dropslide.NavigationTrigger);
                                    }

                                    // The slide's original target is read before any trigger
                                    // changes so the parent can be pointed past the moved slide.
                                    var oldslidejumpto = slideHasTrigger
                                        ? slide.NavigationTrigger.Data.JumpToSlideGuid
                                        : Guid.Empty;

                                    if (slideHasTrigger && dropslideHasTrigger && count == dragitems.Count - 1
                                        && dropslide.NavigationTrigger.Data.JumpToSlideGuid != slide.Guid)
                                    {
                                        slide.NavigationTrigger.Data.JumpToSlideGuid =
                                            dropslide.NavigationTrigger.Data.JumpToSlideGuid;
                                    }

                                    if (dropslideHasTrigger && count == 0)
                                    {
                                        dropslide.NavigationTrigger.Data.JumpToSlideGuid = slide.Guid;
                                    }

                                    if (slideHasTrigger && count == dragitems.Count - 1)
                                    {
                                        slide.NavigationTrigger.Data.Action = Action.jumpToSlide;
                                        slide.NavigationTrigger.Data.ActionSubType = ActionSubType.Specific;
                                    }

                                    if (dropslideHasTrigger && count == 0)
                                    {
                                        dropslide.NavigationTrigger.Data.Action = Action.jumpToSlide;
                                        dropslide.NavigationTrigger.Data.ActionSubType = ActionSubType.Specific;
                                    }

                                    if (item.ParentItem != null)
                                    {
                                        var parentslide = FindSlideByGuid(item.ParentItem.Guid);

                                        if (parentslide != null)
                                        {
                                            if (parentslide != dropslide && parentslide.HasNavigationTrigger)
                                            {
                                                group.Add(parentslide.NavigationTrigger);
                                                parentslide.NavigationTrigger.Data.JumpToSlideGuid = oldslidejumpto;
                                                parentslide.NavigationTrigger.Data.Action = Action.jumpToSlide;
                                            }
                                        }
                                    }
                                }

                                if (scene != dropscene)
                                {
                                    group.Add(scene.Slides);
                                    group.Add(dropscene.Slides);
                                    if (dragitems.Count == 1)
                                    {
                                        using (new BatchOperation("MoveTo", project))
                                        {
                                            scene.Slides.Remove(slide);
                                            dropscene.Slides.Add(slide);
                                        }
                                    }
                                    else
                                    {
                                        using var _ = new BatchOperation("MMmulti", project);
                                        scene.Slides.Remove(slide);
                                        dropscene.Slides.Add(slide);
                                    }
                                }

                                dropscene.Slides.MoveTo(slide, dropslide.Index + 1);
                                // continue skips the count increment at the end of the loop, so
                                // this path never advances count.
                                continue;
                            }
                        }

                        // When dropping above a slide, the last dragged slide jumps to the drop
                        // slide. The drop slide takes the dragged slide's old target, and the
                        // parent, when it is not the drop slide, is pointed at that same old
                        // target.
                        if (count == 0 || count == dragitems.Count - 1)
                        {
                            if (slideHasTrigger)
                            {
                                group.Add(slide.NavigationTrigger);
                            }

                            if (dropslideHasTrigger)
                            {
                                group.Add(dropslide.NavigationTrigger);
                            }

                            var slidejumpto =
                                slideHasTrigger ? slide.NavigationTrigger.Data.JumpToSlideGuid : Guid.Empty;

                            if (slideHasTrigger && count == dragitems.Count - 1)
                            {
                                slide.NavigationTrigger.Data.JumpToSlideGuid = dropslide.Guid;
                                slide.NavigationTrigger.Data.Action = Action.jumpToSlide;
                            }

                            if (dropslideHasTrigger && count == 0)
                            {
                                dropslide.NavigationTrigger.Data.JumpToSlideGuid = slidejumpto;
                                dropslide.NavigationTrigger.Data.Action = Action.jumpToSlide;
                            }

                            if (item.ParentItem != null)
                            {
                                var parentslide = FindSlideByGuid(item.ParentItem.Guid);
                                if (parentslide != null)
                                {
                                    if (parentslide != dropslide && parentslide.HasNavigationTrigger)
                                    {
                                        group.Add(parentslide.NavigationTrigger);
                                        parentslide.NavigationTrigger.Data.JumpToSlideGuid = slidejumpto;
                                        parentslide.NavigationTrigger.Data.Action = Action.jumpToSlide;
                                    }
                                }
                            }
                        }

                        if (scene != dropscene)
                        {
                            group.Add(scene.Slides);
                            group.Add(dropscene.Slides);
                            using (new BatchOperation("MoveTo", project))
                            {
                                scene.Slides.Remove(slide);
                                dropscene.Slides.Add(slide);
                            }
                        }

                        // The target index is the drop slide's current index minus count.
                        dropscene.Slides.MoveTo(slide, dropslide.Index - count);
                        // When dropping above within one scene, the moved slide becomes the new
                        // anchor. The next, earlier dragged slide is then placed in front of it.
                        if (dropabove && scene == dropscene)
                        {
                            dropslide = slide;
                        }
                    }

                    if (scene != dropscene)
                    {
                        count++;
                    }
                }
            }
            finally
            {
                // When more than one slide was dragged, a MoveTo batch is opened and closed at
                // once before updating is cleared.
                if (dragitems != null && dragitems.Count > 1)
                {
                    using var _ = new BatchOperation("MoveTo", project);
                }


                updating = false;
                UpdatingComplete();
            }

            // The new order is read only after the updates complete, and the delta is applied to
            // the current project's table of contents when one exists.
            tocDelta.NewTocOrder = GetTocOrder();
            ProjectProvider.Current.TableOfContents?.ApplyDelta(tocDelta);
        }

        // no need for undo group here. we rely upon collection undo.
        Command.GetCommand("RibbonAction").Update();

        // The ribbon, single-scene state and table of contents are refreshed only after the undo
        // grouping has closed.
        NotifySingleScene();
        NotifyTocInvalidated(true);
    }

    /// <summary>
    /// Appends each dragged slide to the end of the target scene when it belongs to another scene;
    /// slides already in that scene are left where they are. The loop stops at the first slide or
    /// scene that cannot be resolved. Slides moved before that point remain moved and updating is
    /// still cleared.
    /// </summary>
    private void MoveSlideToScene(IStoryBoardItem tosceneitem)
    {
        if (DragItem == null)
        {
            return;
        }

        if (tosceneitem == null)
        {
            return;
        }

        updating = true;

        try
        {
            using (var group = project.UndoManager.BeginUndoGrouping(Resources.TransactionMoveSlide))
            {
                group.AddToken(this);
                foreach (var item in dragitems)
                {
                    var slide = FindSlideByGuid(item.Guid);
                    if (slide == null)
                    {
                        return;
                    }

                    var scene = FindSceneByGuid(item.ParentGuid);
                    var topscene = FindSceneByGuid(tosceneitem.Guid);
                    if (scene == null || topscene == null)
                    {
                        return;
                    }

                    if (scene != topscene)
                    {
                        scene.Slides.Remove(slide);
                        topscene.Slides.Add(slide);
                    }
                }
            }
        }
        finally
        {
            updating = false;
            UpdatingComplete();
        }

        // no need for undo group here. we rely upon collection undo.
        Command.GetCommand("RibbonAction").Update();

        NotifySingleScene();
        NotifyTocInvalidated(false);
    }

    /// <summary>
    /// Adds diff to the Top of every item below thisitem and of every item whose parent is
    /// thisitem; a negative diff moves them up. thisitem itself is not moved.
    /// </summary>
    private void MoveAllBelowItemUp(IStoryBoardItem thisitem, int diff)
    {
        // move all items goes below us up
        foreach (var desc in Items)
        {
            if (desc.Top > thisitem.Top || desc.ParentGuid == thisitem.Guid)
            {
                desc.Top += diff;
            }
        }
    }

    #endregion
}
