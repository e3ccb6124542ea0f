/*
 * Turns mouse events on the storyboard control into hover feedback, selection, renaming,
 * collapsing, favorites and navigation, and paints the items and the link lines between them into
 * an off-screen buffer. DoHitTest is the central handler: it finds the item under the pointer and
 * then, depending on click count, button, modifier keys and the item's action area, hands off to
 * the Control/Shift selection helpers, the rename text box or the question bank dialog. Selection
 * changes end in NotifyMultiSelectionChange so listeners, the formatter context and the ribbon
 * stay in step. Redraw paints items first and lines after, in layers, and ClosingProject is
 * checked throughout so a closing project stops any further work. Nested invalidation and update
 * bracketing use counters and flags shared with the rest of the class.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Diagnostics;
using Zaldaren.Model;
using ElbeLia.Commands;
using ElbeLia.Forms;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using ElbeLia.Quiz;
using ElbeLia.UI.Quiz;
using Zaldaren.Utility;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.Ribbon;
using Autofac;
using Microsoft.Extensions.Logging;

namespace ElbeLia.Storyboard;

/// <summary>The story board.</summary>
public sealed partial class StoryBoard : Control, IZoomControl, IStoryBoard, ISlideListControl, ISlideCommands, IClipboard, IDisposable, ITableOfContentsProvider, ISelectedSlideCountProvider
{
    /// <summary>Does the hit test.</summary>
    /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
    private void DoHitTest(MouseEventArgs e)
    {
        // Nothing is hit-tested while the project is closing, so no selection or view change can
        // target a model that is going away.
        if (ClosingProject())
        {
            return;
        }
        // A one-pixel rectangle at the pointer, so the area checks below can use IntersectsWith
        // against the item's RectangleF regions.
        RectangleF hitrect = new RectangleF(e.X, e.Y, 1f, 1f);
        // Per-event state is reset up front; each branch below sets only what it needs, so stale
        // capture points or scroll targets from the previous event never carry over.
        mousecapturepoint = Point.Empty;
        // Records whether a line was active before this event and then clears it, so line
        // highlighting is decided again by the line hit tests further down.
        hadactiveline = activeline != null;
        activeline = null;
        ScrollIntoViewitem = null;
        ScrollIntoViewPoint = Point.Empty;
        IStoryBoardItem hititem = FindItemAt(e.X, e.Y);
        Cursor = hititem == null ? Cursors.Default : Cursors.Hand;
        // A left double-click on a collapsed scene opens it: the scene becomes current, its first
        // slide (or none if the scene is empty) becomes current, and the view switches to 11.
        if (hititem != null && hititem.IsScene && hititem.Collapsed && e.Clicks == 2 && e.Button == MouseButtons.Left)
        {
            IScene itemAsScene = FindSceneByGuid(hititem.Guid);
            if (itemAsScene != null)
            {
                using IDisposable triggerChanges = ContainerFactoryBase.Container.Resolve<ITriggerOperations>().BeginUpdate();
                SetCurrentScene(itemAsScene);
                IReadOnlyList<ISlide> slides = itemAsScene.Slides.AsReadOnly();
                if (slides.Count > 0)
                {
                    SetCurrentSlide(slides[0]);
                }
                else
                {
                    SetCurrentSlide(null);
                }
                Command.View = 11;
                return;
            }
        }
        // Hover repaint: the new hot item and the previous hot item are both invalidated so one
        // gains and the other loses its highlight. Scene items are not repainted here.
        if (hititem != null && !hititem.IsScene)
        {
            Invalidate(hititem.TotalHitRectangle);
        }
        IStoryBoardItem lasthotitem = null;
        if (lasthotitemref != null && lasthotitemref.IsAlive)
        {
            lasthotitem = lasthotitemref.Target as IStoryBoardItem;
        }
        if (lasthotitem != null && !lasthotitem.IsScene)
        {
            Invalidate(lasthotitem.TotalHitRectangle);
        }
        // Only a weak reference to the hovered item is kept, which does not stop the item from
        // being collected once it is removed from the board.
        lasthotitemref = hititem == null ? null : new WeakReference(hititem);
        if (hititem == null)
        {
            // Empty space: a hit on a link line takes priority and ends handling here.
            if (DoLineHitTest(e, true))
            {
                return;
            }
            // A press on empty space records the press point in mousecapturepoint, drops the
            // selected item's single and multi selection and clears the current slide. The cursor
            // becomes SizeAll except in single-scene mode.
            if (e.Clicks > 0 && e.Button == MouseButtons.Left)
            {
                Cursor = SingleScene ? Cursors.Default : Cursors.SizeAll;
                mousecapturepoint = new Point(e.X, e.Y);
                if (selecteditem != null)
                {
                    selecteditem.Selected = false;
                    selecteditem.MultiSelected = false;
                    selecteditem = null;
                }
                SetCurrentSlide(null);
                return;
            }
            Cursor = Cursors.Default;
            return;
        }
        // The starting-scene marker on the primary scene shows only a tooltip and consumes the
        // event.
        if (hititem.IsScene && hititem.IsPrimary && hitrect.IntersectsWith(hititem.PrimaryRect))
        {
            Tooltip = Resources.StartingScene;
            return;
        }
        // The title area counts only above zoom 40, so at small scales a click on the title is
        // handled like a click on the item body. A double-click there opens the rename box, a
        // zero-click event stops here, and a single click falls through to normal selection.
        if (zoom > 40 && hitrect.IntersectsWith(hititem.TitleRectangle))
        {
            Tooltip = string.Empty;
            if (e.Clicks == 2 && e.Button == MouseButtons.Left)
            {
                GetNewName(hititem.TitleRectangle, hititem);
                return;
            }
            if (e.Clicks == 0)
            {
                return;
            }
        }
        StoryBoardActions actionAreaAtPoint = hititem.GetActionAreaAtPoint(new Point(e.X, e.Y));
        // The favorite area toggles the favorite flag of the slide behind a slide item on a single
        // left click. Any other event over it only refreshes the hover state, and the event never
        // reaches selection logic.
        if (actionAreaAtPoint == StoryBoardActions.ActionFavorite)
        {
            if (e.Clicks == 1 && e.Button == MouseButtons.Left)
            {
                ((hititem as StoryBoardSlideItem).Slide as ISlide).IsFavorite = !((hititem as StoryBoardSlideItem).Slide as ISlide).IsFavorite;
            }
            Invalidate(hititem.TotalHitRectangle);
            if (lasthotitem != null && !lasthotitem.IsScene)
            {
                Invalidate(lasthotitem.TotalHitRectangle);
            }
            return;
        }

        // A left click on any other action area also makes the item the selected item before the
        // action runs.
        if (actionAreaAtPoint != StoryBoardActions.None && e.Clicks == 1 && e.Button == MouseButtons.Left)
        {
            SelectedItem = hititem;
        }
        switch (actionAreaAtPoint)
        {
        // Over the item body, a line hit test still gets first chance, because lines can be drawn
        // over items.
        case StoryBoardActions.None:
        {
            if (DoLineHitTest(e, false))
            {
                return;
            }

            break;
        }
        // Collapse and expand areas share the same toggle and differ only in their tooltip text. A
        // single left click flips Collapsed, and the event ends here either way.
        case StoryBoardActions.ActionCollapse:
            Tooltip = Resources.Expand;
            if (e.Clicks == 1 && e.Button == MouseButtons.Left)
            {
                hititem.Collapsed = !hititem.Collapsed;
            }
            return;
        case StoryBoardActions.ActionExpand:
            Tooltip = Resources.Collapse;
            if (e.Clicks == 1 && e.Button == MouseButtons.Left)
            {
                hititem.Collapsed = !hititem.Collapsed;
            }
            return;
        }
        // Plain single left click with no modifier: the item becomes current, the scroll target
        // and the drag origin are recorded, and the current slide or scene is updated, all within
        // one trigger update scope.
        if (e.Clicks == 1 && e.Button == MouseButtons.Left)
        {
            currentitem = hititem;
            ScrollIntoViewitem = currentitem;
            ScrollIntoViewPoint = new Point(e.X, e.Y);
            if (!ControlPressed && !ShiftPressed)
            {
                using IDisposable triggerChanges = ContainerFactoryBase.Container.Resolve<ITriggerOperations>().BeginUpdate();
                if (hititem.IsScene)
                {
                    // Clicking a scene clears any multi-selection. Clicking a slide clears it only
                    // when that slide is not already selected, so pressing on one member of a
                    // multi-selected group keeps the group for the drag started below.
                    if (Items.Any(i => i.MultiSelected))
                    {
                        ClearMultiSelected(false);
                    }
                }

                if (!hititem.IsScene && !currentitem.Selected)
                {
                    ClearMultiSelected(false);
                }
                if ((!ReferenceEquals(SelectedItem, currentitem)))
                {
                    SetSelectedItem(currentitem, false);
                }
                if (currentitem != null && !currentitem.IsScene)
                {
                    // Only slides can be dragged; the drag starts at the press point stored just
                    // above.
                    SetDragItem(currentitem, ScrollIntoViewPoint.X, ScrollIntoViewPoint.Y);
                }
                if (hititem.IsScene)
                {
                    SetCurrentSlide(null);
                }
                else
                {
                    SetCurrentSlide(FindSlideByGuid(currentitem.Guid));
                }
                NotifyMultiSelectionChange();
                return;
            }
        }
        // From here on, events are zero-click hovers, non-left buttons, multi-clicks, or left
        // clicks with Control or Shift held.
        if (ClosingProject())
        {
            return;
        }
        Tooltip = hititem.DisplayName;

        IScene itemscene = null;
        ISlide itemslide = null;
        // Outside single-scene mode, any left click without modifiers selects the item. For
        // example, the second click of a double-click reselects it before the double-click
        // handling below.
        if (e.Clicks > 0 && !SingleScene && !ControlPressed && !ShiftPressed && e.Button == MouseButtons.Left)
        {
            SelectedItem = hititem;
        }
        if (hititem.IsScene)
        {
            itemscene = FindSceneByGuid(hititem.Guid);
        }
        else
        {
            itemslide = FindSlideByGuid(hititem.Guid);
        }
        // Non-left or zero-click events end in this block. Only a single right click changes
        // anything, preparing the selection for a context menu.
        if (e.Clicks <= 0 || e.Button != MouseButtons.Left)
        {
            if (e.Clicks == 1 && e.Button == MouseButtons.Right)
            {
                if (hititem.IsScene && itemscene != null)
                {
                    // Right-clicking a scene makes it current only when no scene is current yet.
                    if (ProjectProvider.CurrentScene == null)
                    {
                        SetSelectedItem(hititem, false);
                        SetCurrentScene(itemscene);
                    }
                }
                if (!hititem.IsScene && itemslide != null)
                {
                    // On a right click without modifiers, a multi-selection of two or more slides
                    // is kept so a context menu can act on the whole group. With one or none
                    // selected, it is cleared first. With a modifier held, only the current slide
                    // changes, and only when at most one slide is multi-selected.
                    IList<IStoryBoardItem> sourceItems = MultiSelectedSlideItems();
                    if (!ControlPressed && !ShiftPressed)
                    {
                        if (sourceItems.Count <= 1)
                        {
                            ClearMultiSelected(false);
                        }
                        SetSelectedItem(hititem, false);
                        SetCurrentSlide(itemslide);
                    }
                    else if (sourceItems.Count <= 1)
                    {
                        SetCurrentSlide(itemslide);
                    }
                    NotifyMultiSelectionChange();
                }
            }
            return;
        }

        // Left clicks on a slide: any selected scenes are cleared first, because scenes and slides
        // are never multi-selected together here.
        if (itemslide != null)
        {
            if (Items.Any(i => i.IsScene && i.Selected))
            {
                ClearMultiSelected(true);
            }
            if (ControlPressed)
            {
                ControlSelectSlide(e.Clicks, hititem, itemslide);
                return;
            }
            if (ShiftPressed)
            {
                // Shift extends the selection toward the pointer, using a filter that admits only
                // slide items.
                ShiftSelectItems(new Point(e.X, e.Y), i => !i.IsScene);
                return;
            }
            SetCurrentSlide(itemslide);
            selecteditem = hititem;
            // A double-click opens the question bank dialog for question bank slides. For any
            // other slide, the view switches to 11, and in edit mode the current slide first
            // becomes the shape container.
            if (e.Clicks == 2)
            {
                if (itemslide is IQuestionBankSlide questionBankSlide)
                {
                    ShowQuestionBankSlideDialog(questionBankSlide);
                    return;
                }
                else
                {
                    if (StatesTab.InEditMode)
                    {
                        ProjectProvider.CurrentShapeContainer = ProjectProvider.CurrentSlide;
                    }
                    Command.View = 11;
                }
                return;
            }
        }
        else
        {
            // Scene items whose scene can no longer be found by Guid are ignored.
            if (itemscene == null)
            {
                return;
            }
            // Mirror of the slide branch: selected slides are cleared before a scene selection is
            // changed.
            if (Items.Any(i => !i.IsScene && i.Selected))
            {
                ClearMultiSelected(true);
            }
            if (ControlPressed)
            {
                ControlSelectScene(hititem, itemscene);
                return;
            }
            if (ShiftPressed)
            {
                ShiftSelectItems(new Point(e.X, e.Y), i => i.IsScene);
                return;
            }
            SetCurrentScene(itemscene);
            return;
        }
    }

    /// <summary>Controls the select slide.</summary>
    /// <param name="mouseClicks">The mouse clicks.</param>
    /// <param name="item">The item.</param>
    /// <param name="itemAsSlide">The item as slide.</param>
    private void ControlSelectSlide(int mouseClicks, IStoryBoardItem item, ISlide itemAsSlide)
    {
        // A Control double-click makes the slide the shape container instead of toggling its
        // selection.
        if (mouseClicks == 2)
        {
            ProjectProvider.Current.SetShapeContainer(itemAsSlide, true);
            return;
        }
        // With no current slide, the clicked slide becomes current and any pending drag is
        // cleared, so a Control-click never starts a drag.
        if (ProjectProvider.CurrentSlide == null)
        {
            SetCurrentSlide(itemAsSlide);
            mousecapturepoint = Point.Empty;
            ClearDragItem(true);
        }
        // Toggles membership in the multi-selection. When a selected item leaves the group and it
        // was the current slide, selection moves to the first remaining selected slide, or to
        // nothing when none is left.
        item.MultiSelected = !item.MultiSelected;
        if (!item.MultiSelected && item.Selected)
        {
            item.Selected = false;
            if (ProjectProvider.CurrentSlide == itemAsSlide)
            {
                ISlide slideToKeepSelected = SelectedSlides().FirstOrDefault();
                SetSelectedItem(slideToKeepSelected != null ? FindItemByGuid(slideToKeepSelected.Guid) : null, false);
            }
        }
        InvalidateSB();
        NotifyMultiSelectionChange();
    }

    /// <summary>Controls the select scene.</summary>
    /// <param name="item">The item.</param>
    /// <param name="itemAsScene">The item as scene.</param>
    private void ControlSelectScene(IStoryBoardItem item, IScene itemAsScene)
    {
        // Scene counterpart of ControlSelectSlide, without the double-click and drag handling: the
        // toggle and the fallback to the first remaining selected scene work the same way.
        if (ProjectProvider.CurrentScene == null)
        {
            SetCurrentScene(itemAsScene);
        }
        item.MultiSelected = !item.MultiSelected;
        if (!item.MultiSelected && item.Selected)
        {
            item.Selected = false;
            if (ProjectProvider.CurrentScene == itemAsScene)
            {
                IScene sceneToKeepSelected = SelectedScenes().FirstOrDefault();
                SetSelectedItem(sceneToKeepSelected != null ? FindItemByGuid(sceneToKeepSelected.Guid) : null, false);
            }
        }
        InvalidateSB();
        NotifyMultiSelectionChange();
    }

    /// <summary>Shows the question bank slide dialog.</summary>
    /// <param name="slide">The slide.</param>
    private void ShowQuestionBankSlideDialog(IQuestionBankSlide slide)
    {
        // A cancelled dialog changes nothing. On confirm, the board is rebound to pick up edits,
        // and the result may ask to navigate: the bank scene's page takes precedence over the
        // question slide's page.
        if (!QuestionBankSlideDialog.ShowForEdit(slide, out QuestionBankSlideDialogReturnArgs result))
        {
            return;
        }
        Bind(project, false, false);
        if (result.EditBankScene != null)
        {
            ProgramState.MainForm.ShowQuestionBanksPage(result.EditBankScene);
            return;
        }
        if (result.EditQuestionSlide != null)
        {
            ProgramState.MainForm.ShowSlidePage(result.EditQuestionSlide as ISlidePage);
        }
    }

    /// <summary>Notifies the multi selection change.</summary>
    private void NotifyMultiSelectionChange()
    {
        // Besides raising MultiSelectionChanged, this pushes the multi-selected slides to the
        // formatter context in every view except 12 and refreshes the ribbon's primary-scene
        // command, whose state depends on the selection.
        MultiSelectionChanged?.Invoke(this, EventArgs.Empty);
        if (Command.View != 12)
        {
            FormatterContext.Slides = MultiSelectedSlides();
        }
        Command.GetCommand<RibbonSBScenePrimaryCommand>().Update();
    }

    private void ShowEditMenu(MouseEventArgs e)
    {
        // The menu opens 5 pixels left of the pointer.
        EditMenu.ShowStandalone(this, new Point(e.X - 5, e.Y), true);
    }

    /// <summary>Shows the link menu.</summary>
    /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
    private void ShowLinkMenu(MouseEventArgs e)
    {
        // The link menu appears only in view 11 while in single-scene mode, or in view 2 while
        // not, and only when the control is visible. It is filled just before showing so its
        // entries match the current state.
        if ((Command.View == 11 && SingleScene) || (Command.View == 2 && !SingleScene))
        {
            if (Visible)
            {
                PopulateLinkMenu();
                LinkMenu.ShowStandalone(this, new Point(e.X - 5, e.Y), true);
            }
        }
    }

    /// <summary>Edits the selected slide.</summary>
    private void EditSelectedSlide()
    {
        // Keyboard or command counterpart of double-clicking a slide. Unlike the mouse path, it
        // also makes the slide's scene current before the slide. Scenes and missing slides are
        // ignored.
        IStoryBoardItem selectedItem = SelectedItem;
        if (selectedItem == null)
        {
            return;
        }
        if (!selectedItem.IsScene)
        {
            ISlide itemAsSlide = FindSlideByGuid(selectedItem.Guid);
            if (itemAsSlide != null)
            {
                if (itemAsSlide is IQuestionBankSlide questionBankSlide)
                {
                    ShowQuestionBankSlideDialog(questionBankSlide);
                    return;
                }
                SetCurrentScene(itemAsSlide.Scene);
                SetCurrentSlide(itemAsSlide);
                Command.View = 11;
            }
        }
    }

    private void textbox_LostFocus(object sender, EventArgs e)
    {
        HideTextBox();
    }

    private void textbox_KeyUp(object sender, KeyEventArgs e)
    {
        // titleupdatecount decides whether the rename is committed when the box hides. Escape sets
        // 2; UpdateTitle decrements it to 1, which is above zero, so the name is kept. Enter sets
        // 0, which becomes -1, so the rename is committed.
        if (e.KeyData == Keys.Enter || e.KeyData == Keys.Return ||
            e.KeyData == Keys.Escape)
        {
            titleupdatecount = e.KeyData == Keys.Escape ? 2 : 0;
            HideTextBox();
        }
    }

    private void textbox_VisibleChanged(object sender, EventArgs e)
    {
        // Runs on both show and hide. When the box is shown, Tag is not yet set to the item
        // (GetNewName assigns it after Visible), so no rename happens. When it is hidden,
        // HideTextBox clears Tag only after Hide, so the item is still reachable.
        UpdateTitle();
    }

    private void UpdateTitle()
    {
        // A focus loss leaves the counter at 0, so it too commits. Empty text never renames. The
        // counter is reset to 0 afterwards, so each edit starts from a clean state.
        titleupdatecount--;
        if (titleupdatecount <= 0 && TextBox.Tag is IStoryBoardItem && TextBox.Text.Length > 0)
        {
            (TextBox.Tag as IStoryBoardItem).Name = TextBox.Text;
            // A committed rename marks the project dirty and repaints the board.
            project.MakeDirty(false);
            InvalidateSB();
        }
        titleupdatecount = 0;
    }

    /// <summary>Gets the name of the new.</summary>
    /// <param name="rect">The rect.</param>
    /// <param name="item">The item.</param>
    private void GetNewName(RectangleF rect, IStoryBoardItem item)
    {
        // The edit box is laid over the item's title rectangle, with its coordinates truncated to
        // whole pixels, and starts with the whole current name selected. Tag must be set last; see
        // textbox_VisibleChanged.
        TextBox.Text = item.Name;
        TextBox.Parent = this;
        TextBox.Location = new Point((int)rect.Left, (int)rect.Top);
        TextBox.Width = (int)rect.Width;
        TextBox.Visible = true;
        TextBox.SelectAll();
        TextBox.Focus();
        TextBox.Tag = item;
    }

    /// <summary>Hides the text box.</summary>
    private void HideTextBox()
    {
        // Hiding raises VisibleChanged, and with it UpdateTitle, before Tag is cleared. Clearing
        // Tag afterwards stops a later VisibleChanged from renaming the same item again.
        if (TextBox.Visible)
        {
            TextBox.Hide();
        }
        TextBox.Tag = null;
    }

    private void RefreshScrollBars(bool zoomChange = true)
    {
        // EndZoom sits in finally so the zoom bracket is closed even if UpdateScrollbars throws.
        // zoomChange is passed through to EndZoom unchanged.
        BeginZoom();
        try
        {
            UpdateScrollbars();
        }
        finally
        {
            EndZoom(zoomChange);
        }
        InvalidateSB();
    }

    private void OnZoomChanged()
    {
        // Each item is told about the zoom change after the command layer and external listeners.
        Command.NotifyZoomChanged();
        ZoomChanged?.Invoke(this, EventArgs.Empty);
        foreach (IStoryBoardItem item in Items)
        {
            item.NotifyZoomChange();
        }
    }

    private void OnBeginUpdate(object sender, EventArgs e)
    {
        Loggers.Storyboard.LogInformation("BeginUpdate");
        // The flag marks a model update in progress. OnEndUpdate clears it, then rebinds the
        // project, refreshes the scroll bars and invalidates the table of contents once for the
        // whole batch.
        updating = true;
    }

    private void OnEndUpdate(object sender, EventArgs e)
    {
        updating = false;
        Bind(project, false, false);
        RefreshScrollBars();
        Loggers.Storyboard.LogInformation("EndUpdate");
        NotifyTocInvalidated(false);
    }

    private void DisposeGraphics()
    {
        // The buffer size is reset along with the graphics objects. Both are set to null after
        // disposal, so calling this twice disposes nothing twice.
        currentBufferSize = Size.Empty;
        if (_graphics != null)
        {
            _graphics.Dispose();
            _graphics = null;
        }
        if (gphs != null)
        {
            gphs.Dispose();
            gphs = null;
        }
    }

    private void BeginInvalidate()
    {
        // Invalidations nest. For example, two BeginInvalidate calls followed by one EndInvalidate
        // leave the count at 1 with no repaint, and the second EndInvalidate drops it to 0 and
        // repaints. Because the test is <= 0, an unmatched End also repaints.
        invalidatecount++;
    }

    private void EndInvalidate()
    {
        invalidatecount--;
        if (invalidatecount <= 0)
        {
            InvalidateSB();
        }
    }

    private void PaintBackground()
    {

        // In single-scene mode only the paint rectangle is filled, and only when it has a positive
        // width and height. Otherwise the whole buffer is cleared with the storyboard background
        // color, which requires the theme's color table to be a DefaultMetroColorTable.
        if (SingleScene)
        {
            if (PaintRectangle.Width > 0)
            {
                if (PaintRectangle.Height > 0)
                {
                    using SolidBrush surfaceBrush = new SolidBrush(MetroTheme.ColorTable.ScenesListBackgroundColor);
                    BufferedGraphics.Graphics.FillRectangle(surfaceBrush, PaintRectangle);
                }
            }
        }
        else
        {
            BufferedGraphics.Graphics.Clear(((DefaultMetroColorTable)MetroTheme.ColorTable).StoryboardBackgroundColor);
        }
    }

    /// <summary>Redraws the specified e.</summary>
    /// <param name="e">The <see cref="PaintEventArgs"/> instance containing the event data.</param>
    private void Redraw(PaintEventArgs e)
    {
        // Painting goes to the off-screen buffer, which is copied to the screen only at the end.
        // Any early return caused by ClosingProject skips that copy.
        PaintBackground();
        if (ClosingProject())
        {
            return;
        }
        // An empty board still renders its background.
        if (Items.Count <= 0)
        {
            BufferedGraphics.Render(e.Graphics);
            return;
        }

        if (Items.Count > 0)
        {
            Rectangle clientRect = PaintRectangle;
            // While UpdateCounter is busy, items and lines are skipped and only the background is
            // rendered.
            if (!UpdateCounter.Busy)
            {
                if (ClosingProject())
                {
                    return;
                }
                foreach (IStoryBoardItem item in Items)
                {
                    if (ClosingProject())
                    {
                        return;
                    }
                    // Collapsed slides are not drawn. Scenes are always painted, while slides are
                    // painted only when they overlap the visible rectangle.
                    if (!item.Collapsed || item.IsScene)
                    {
                        if (clientRect.IntersectsWith(item.TotalHitRectangle) || item.IsScene)
                        {
                            item.Paint(e, BufferedGraphics.Graphics);
                        }
                    }
                }

                // While a drag has moved away from its start, the drop arrow and the dragged items
                // are drawn on top, and all link lines are left out.
                if (DragItem != null && !DragItem.IsScene && dragstart != DragItem.Location)
                {
                    DrawDropArrow(BufferedGraphics.Graphics);
                    foreach (IStoryBoardItem dragitem in dragitems)
                    {
                        if (ClosingProject())
                        {
                            return;
                        }
                        dragitem.Paint(e, BufferedGraphics.Graphics);
                    }
                }
                if (DragItem == null || (DragItem != null && dragstart == DragItem.Location))
                {
                    // Every line is marked not visible before the line layers are painted.
                    UpdateLinesDrawingStatus(false);
                    if (ClosingProject())
                    {
                        return;
                    }
                    List<StoryBoardLine> SceneBranchingLines = FilterLines(Lines, StoryBoardActions.ActionSceneBranching);
                    // With a scene selected, its outgoing branching lines are painted in a second
                    // pass, after all the others, so they end up on top.
                    if (selecteditem != null && selecteditem.IsScene)
                    {
                        foreach (StoryBoardLine SceneBranchingLine in SceneBranchingLines)
                        {
                            if (ClosingProject())
                            {
                                return;
                            }
                            if (SceneBranchingLine.FromItem != selecteditem)
                            {

                                SceneBranchingLine.Paint(e, BufferedGraphics.Graphics, StoryBoardQuadrant.BetweenScenes,
                                    activeLine: null, shortlines: false, selecteditem: selecteditem);
                            }
                        }
                        foreach (StoryBoardLine SceneBranchingLine in SceneBranchingLines)
                        {
                            if (ClosingProject())
                            {
                                return;
                            }
                            if (SceneBranchingLine.FromItem == selecteditem)
                            {
                                SceneBranchingLine.Paint(e, BufferedGraphics.Graphics, StoryBoardQuadrant.BetweenScenes,
                                    activeLine: null, shortlines: false, selecteditem: selecteditem);
                            }
                        }
                    }
                    else
                    {
                        IStoryBoardItem currentitem = SelectedItem;
                        foreach (StoryBoardLine SceneBranchingLine in SceneBranchingLines)
                        {
                            // With a slide selected, branching lines that leave the selected
                            // slide's own scene are skipped; the selected slide's lines are drawn
                            // separately at the end.
                            if (currentitem != null && !currentitem.IsScene)
                            {
                                if (ClosingProject())
                                {
                                    return;
                                }

                                IScene scene = FindSceneByGuid(SceneBranchingLine.FromItem.Guid);

                                IScene currentscene = FindSceneByGuid(currentitem.ParentGuid);
                                if (scene == currentscene)
                                {
                                    continue;
                                }
                            }
                            SceneBranchingLine.Paint(e, BufferedGraphics.Graphics,
                                StoryBoardQuadrant.BetweenScenes, activeLine: null, shortlines: false, selecteditem: selecteditem);
                        }
                    }
                    // Links within a scene are drawn for every item except the selected one, and
                    // only when either end of the link lies in the visible rectangle.
                    foreach (IStoryBoardItem item in Items)
                    {
                        if (item != selecteditem)
                        {
                            if (ClosingProject())
                            {
                                return;
                            }
                            List<StoryBoardLine> linkstoitemlines = GetLinesIlinkToInMyScene(item);
                            bool paintline = false;
                            foreach (StoryBoardLine linkstoitemline in linkstoitemlines)
                            {
                                if (ClosingProject())
                                {
                                    return;
                                }
                                if (linkstoitemline.FromItem != null && linkstoitemline.ToItem != null)
                                {
                                    paintline = clientRect.IntersectsWith(linkstoitemline.FromItem.TotalHitRectangle) ||
                                                clientRect.IntersectsWith(linkstoitemline.ToItem.TotalHitRectangle);
                                }
                                if (paintline)
                                {
                                    linkstoitemline.Paint(e, BufferedGraphics.Graphics,
                                        StoryBoardQuadrant.BetweenSlides, activeLine: null, shortlines: false, selecteditem: selecteditem);
                                }
                            }
                        }
                    }
                    if (ClosingProject())
                    {
                        return;
                    }
                    // Slide lines without a target are drawn in the Below quadrant, using the line
                    // that was active when the paint started.
                    List<StoryBoardLine> tolines = GetSlideDeadEndLines(Lines);
                    foreach (StoryBoardLine tolines1 in tolines)
                    {
                        if (ClosingProject())
                        {
                            return;
                        }
                        tolines1.Paint(e, BufferedGraphics.Graphics, StoryBoardQuadrant.Below, activeline);
                    }

                    // The selected, expanded slide's lines are painted last so they sit above
                    // every other layer.
                    if (selecteditem != null && !selecteditem.IsScene && !selecteditem.Collapsed)
                    {
                        if (ClosingProject())
                        {
                            return;
                        }
                        DrawLinesForItem(selecteditem, e, BufferedGraphics.Graphics, activeline);
                    }
                }
            }
            BufferedGraphics.Render(e.Graphics);
        }
    }
    /// <summary>
    /// Clears the used points for filtered lines.
    /// </summary>
    /// <param name="templines">The templines.</param>
    private
        void ClearUsedPointsForFilteredLines(List<StoryBoardLine> templines)
    {
        // ToItem may be null for dead-end lines, so the call is null-conditional.
        foreach (StoryBoardLine templine in templines)
        {
            templine.ToItem?.ClearUsedPoints();
        }
    }

    /// <summary>
    /// Draws the lines for item.
    /// </summary>
    /// <param name="item">The item.</param>
    /// <param name="e">The <see cref="PaintEventArgs"/> instance containing the event data.</param>
    /// <param name="graphics">The graphics.</param>
    private void DrawLinesForItem(IStoryBoardItem item, PaintEventArgs e, Graphics graphics, StoryBoardLine activeline)
    {
        List<StoryBoardLine> templines = null;
        // Used points on the item and on every branch target are cleared before painting, so the
        // points the lines claim are rebuilt on every paint.
        item.ClearUsedPoints();
        ClearUsedPointsForFilteredLines(item.BranchLines);
        // Quadrants are painted in a fixed order: RightAbove, Right, Left, LeftAbove, Below,
        // RightBelow, Above, LeftBelow. Left and LeftBelow are iterated in reverse, so the order
        // in which those lines claim points is the reverse of their list order.
        templines = FilterLines(item.BranchLines, StoryBoardQuadrant.RightAbove);
        foreach (StoryBoardLine templine in templines)
        {
            templine.Paint(e, graphics, StoryBoardQuadrant.RightAbove, activeline);
        }
        templines = FilterLines(item.BranchLines, StoryBoardQuadrant.Right);
        foreach (StoryBoardLine templine1 in templines)
        {
            templine1.Paint(e, graphics, StoryBoardQuadrant.Right, activeline);
        }
        templines = FilterLines(item.BranchLines, StoryBoardQuadrant.Left);
        for (int i = templines.Count - 1; i >= 0; i--)
        {
            templines[i].Paint(e, graphics, StoryBoardQuadrant.Left, activeline);
        }
        templines = FilterLines(item.BranchLines, StoryBoardQuadrant.LeftAbove);
        foreach (StoryBoardLine templine in templines)
        {
            bool hassingle = false;
            // In single-scene view, a LeftAbove line is flagged when it jumps back to its own scene.
            if (SingleScene && templine.Trigger != null && templine.Trigger.Data != null)
            {
                // The flag is true only for a jumpToScene trigger whose target Guid equals the
                // scene of the trigger's root slide.
                hassingle = (templine.Trigger.Data.Action == Zaldaren.Design.Triggers.Action.jumpToScene && templine.Trigger.Data.JumpToSceneGuid ==
                                templine.Trigger.ITrigger.RootSlide.Scene.Guid);
            }
            templine.Paint(e, graphics, StoryBoardQuadrant.LeftAbove, activeline, hassingle);
        }
        templines = FilterLines(item.BranchLines, StoryBoardQuadrant.Below);
        foreach (StoryBoardLine templine in templines)
        {
            templine.Paint(e, graphics, StoryBoardQuadrant.Below, activeline);
        }
        templines = FilterLines(item.BranchLines, StoryBoardQuadrant.RightBelow);
        foreach (StoryBoardLine templine in templines)
        {
            templine.Paint(e, graphics, StoryBoardQuadrant.RightBelow, activeline);
        }
        templines = FilterLines(item.BranchLines, StoryBoardQuadrant.Above);
        foreach (StoryBoardLine templine in templines)
        {
            templine.Paint(e, graphics, StoryBoardQuadrant.Above, activeline);
        }
        templines = FilterLines(item.BranchLines, StoryBoardQuadrant.LeftBelow);
        for (int i = templines.Count - 1; i >= 0; i--)
        {
            templines[i].Paint(e, graphics, StoryBoardQuadrant.LeftBelow, activeline);
        }
    }

    /// <summary>Updates the lines drawing status.</summary>
    /// <param name="visible">if set to <c>true</c> [visible].</param>
    private void UpdateLinesDrawingStatus(bool visible)
    {
        // Hides every line; the painting passes in Redraw decide again which lines are drawn.
        foreach (StoryBoardLine line in Lines)
        {
            line.Visible = false;
        }
    }

    /// <summary>Gets the slide dead end lines.</summary>
    /// <param name="list">The list.</param>
    /// <returns></returns>
    private List<StoryBoardLine> GetSlideDeadEndLines(IEnumerable<StoryBoardLine> list)
    {
        // Collects lines that start at a slide and have no target item. Outside single-scene mode,
        // every such line is included.
        List<StoryBoardLine> l = new List<StoryBoardLine>();
        foreach (StoryBoardLine path in list)
        {
            if (path.ToItem == null && !path.FromItem.IsScene)
            {
                if (SingleScene)
                {
                    // In single-scene mode, lines without a trigger are dropped. A trigger with an
                    // empty action Guid is kept. A jump is kept only when its target resolves to
                    // the current scene. For example, a jumpToSlide to a slide in another scene is
                    // dropped, while a jumpToScene to the current scene is kept.
                    if (path.Trigger != null)
                    {
                        if (path.Trigger.CurrentActionGuid == Guid.Empty)
                        {
                            l.Add(path);
                        }
                        else if (path.Trigger.Data.Action == Zaldaren.Design.Triggers.Action.jumpToSlide)
                        {
                            ISlide slide = FindSlideByGuid(path.Trigger.CurrentActionGuid);
                            if (slide != null)
                            {
                                if (slide.Scene == ProjectProvider.CurrentScene)
                                {
                                    l.Add(path);
                                }
                            }
                        }
                        else if (path.Trigger.Data.Action == Zaldaren.Design.Triggers.Action.jumpToScene)
                        {
                            IScene scene = FindSceneByGuid(path.Trigger.CurrentActionGuid);
                            if (scene != null)
                            {
                                if (scene == ProjectProvider.CurrentScene)
                                {
                                    l.Add(path);
                                }
                            }
                        }
                    }
                }
                else
                {
                    l.Add(path);
                }
            }
        }
        return l;
    }

}
