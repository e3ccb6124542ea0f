/*
 * Handles the storyboard control's mouse, capture, size, paint and focus events, builds and
 * updates its right-click menu, and reacts to changes in the project. A mouse-up ends a press in
 * one of several ways, chosen from the shared drag fields (DragItem, dragStarted, dropitem,
 * dragitems): a single click, moving slides, moving a slide into a scene, or showing the menu.
 * Each of these paths ends by calling AfterMouseUp and ClearDragItem. When a batch operation
 * finishes, the handler picks a follow-up by matching the operation's name. That follow-up can be
 * a deferred rebind through UpdatingCompleteSubject, an immediate rebind in UpdatingComplete, or
 * marking the board Dirty, and the table of contents is told to rebuild where needed. Painting is
 * skipped while invalidatecount is above zero, so callers wrap bulk changes in
 * BeginInvalidate/EndInvalidate.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.Publish.Player.Toc.Model;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items.Menuing;
using ElbeLia.Commands.Slides;
using ElbeLia.Quiz;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Slides;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reactive;
using System.Windows.Forms;

using ViewType = Zaldaren.Design.UI.ViewType;
using ApplicationDispatcher = Zaldaren.ApplicationDispatcher;
using static Zaldaren.Design.Publish.Player.Toc.Model.TableOfContents.Messages;
namespace ElbeLia.Storyboard
{
    using Resources = ElbeLia.Properties.Resources;

    /// <summary>
    /// Displays slides and scenes in draggable list (Storyboard view).
    /// </summary>
    public sealed partial class StoryBoard : Control, IZoomControl, IStoryBoard, ISlideCommands
    {
        /// <summary>
        /// Ends a press by checking the drag fields in a fixed order. A press with no drag is a
        /// single click; otherwise a drop target, then a scene under the cursor, then empty space
        /// is tried, before falling back to the plain-click path. Every path that returns first
        /// runs AfterMouseUp and ClearDragItem, so no drag state is left behind.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            try
            {
                // Reset mouse capture point
                mousecapturepoint = Point.Empty;

                // Screen position where the drag began, plus the grab offset. For example,
                // dragstart (100,40) with dragoffset (5,3) gives (105,43), which the "No change"
                // check below compares with the release point.
                var absolutedragpoint = new Point(this.dragstart.X + this.dragoffset.X, this.dragstart.Y + this.dragoffset.Y);

                // Single click
                if (DragItem != null && !dragStarted)
                {
                    // The item was pressed but no drag began, so Ctrl/Shift selection rules are
                    // applied before the drag item is cleared.
                    CheckControlShiftAfterMouseUp(e);
                    AfterMouseUp();
                    ClearDragItem(true);
                    return;
                }
                // Move objects
                else if (dragStarted && DragItem != null && dragstart != DragItem.Location)
                {
                    // A drop slot was found during the drag. The selection is saved first and
                    // restored in finally, so it survives the reorder even if MoveSlide throws.
                    if (this.dropitem != null)
                    {
                        var saved = SaveSelection();
                        try
                        {
                            // Move slide
                            this.MoveSlide();
                        }
                        finally { LoadSelection(saved); }
                        ClearDragItem(true);
                        AfterMouseUp();
                        // Repaints after the reorder; the scene branch below does not repaint
                        // here.
                        InvalidateSB();
                        return;
                    }
                    else
                    {
                        // No drop slot was found, so the release point is hit-tested. A slide
                        // under the cursor matches neither branch and falls through to the checks
                        // below.
                        var itemAtPoint = FindItemAtPoint(new Point(e.X, e.Y));

                        // Target a scene
                        if (itemAtPoint != null && itemAtPoint.IsScene)
                        {
                            var saved = SaveSelection();
                            try
                            {
                                // Move slide to scene
                                this.MoveSlideToScene(itemAtPoint);
                            }
                            finally { LoadSelection(saved); }
                            ClearDragItem(true);
                            AfterMouseUp();
                            return;
                        }
                        // Drag in empty storyboard
                        else if (itemAtPoint == null)
                        {
                            // Releasing over empty space drops the drag without moving anything.
                            AfterMouseUp();
                            ClearDragItem(true);
                            return;
                        }
                    }
                }

                // No change
                if (dragStarted && absolutedragpoint == new Point(e.X, e.Y))
                {
                    AfterMouseUp();
                    ClearDragItem(true);
                    return;
                }

                //// No drag or didnt move far enough (double click)
                if (dragitems != null)
                {
                    // Items displaced during a drag that was not committed go back to their
                    // original positions.
                    RestoreDragItems();
                }

                CheckControlShiftAfterMouseUp(e);
                AfterMouseUp();
                ClearDragItem(true);

                // Right click
                if (e.Button == MouseButtons.Right && e.Clicks == 1)
                {
                    // Show right click menu
                    ShowEditMenu(e);
                }
            }
            catch (Exception)
            {
                // Resets drag state and repaints before rethrowing, so a failed move does not
                // leave items stuck mid-drag.
                ClearDragItem(true);
                AfterMouseUp();
                InvalidateSB();
                throw;
            }
        }

        protected override void OnMouseCaptureChanged(EventArgs e)
        {
            // Runs when capture is lost while the left button is still held, for example when a
            // dialog takes focus during a drag. Positions are restored and the drag is cleared.
            base.OnMouseCaptureChanged(e);

            // This happens when sb loses mouse capture due to external events happening e.g crash dialog or slideped, so we need to clear drag and restore items. 
            if (!Capture && (MouseButtons & MouseButtons.Left) == MouseButtons.Left)
            {
                // On a mouse down (drag) when the mouse capture is taken away from the control in some way, we need to restore 
                // positions to how they were before drag started. 
                RestoreDragItems();
                ClearDragItem(true);
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // A hidden control ignores the resize entirely, base handler included. While closing,
            // only the buffer is released.
            if (!Visible) { return; }

            if (Closing)
            {
                DisposeGraphics();
                return;
            }

            base.OnSizeChanged(e);

            // Destroy buffer, it will be recreated by OnPaint
            DisposeGraphics();

            // In single-scene mode the zoom is recomputed and the current item kept in view.
            // Otherwise the scrollbars are recalculated using the zoomtofit setting.
            if (this.SingleScene)
            {
                UpdateZoomSingleView();
                ScrollIntoView();

                // Invalidate
                InvalidateSB();
                return;
            }
            RefreshScrollBars(zoomtofit);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // ignore base otherwise theres blinking
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // invalidatecount is above zero inside a BeginInvalidate/EndInvalidate block, as in
            // CollapseAllItemActivate, so painting waits until the block ends. With no current
            // project there is nothing to draw.
            if (invalidatecount > 0) { return; }
            if (ProjectProvider.Current == null) { return; }           

            Redraw(e);

            // Update forces the scrollbars to repaint right after the board is redrawn.
            vscroll.Update();
            hscroll.Update();
        }

        protected override void OnGotFocus(EventArgs e)
        {
            // While focused, clipboard commands go to the storyboard's clipboard binding.
            FormatterContext.ClipboardBinding = storyBoardClipboard;

            base.OnGotFocus(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            // The binding is cleared only if it is still the storyboard's, so another control that
            // already took it keeps it.
            if (FormatterContext.ClipboardBinding == storyBoardClipboard)
                FormatterContext.ClipboardBinding = null;

            base.OnLostFocus(e);
        }

        /// <summary>
        /// Scrolling hides the inline rename text box.
        /// </summary>
        private void hscroll_Scroll(object sender, ScrollEventArgs e)
        {
            HideTextBox();
        }

        /// <summary>
        /// Returns true when no scene is expanded. With no scenes at all it also returns true, so
        /// the menu then offers "Expand all".
        /// </summary>
        bool AllScenesCollapsed()
        {
            foreach (var scene in SceneItems)
            {
                if (scene.Collapsed == false)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Sets the menu up for the item under the cursor at the moment the menu opens, not where
        /// the click happened.
        /// </summary>
        private void editmenu_BeforePopup(object sender, BeforePopupEventArgs e)
        {
            var pt = PointToClient(Cursor.Position);
            var item = FindItemAt(pt.X, pt.Y);

            collapseAllItem.Text = AllScenesCollapsed()
                                    ? Resources.ExpandAllScenes
                                    : Resources.CollapseAllScenes;
            collapseAllItem.Visible = Command.View == ViewType.StoryBoard;

            // Update(null) refreshes the command's state so its Visible flag is current before it
            // is copied.
            Command.GetCommand("ActionFineTuning").Update(null);
            fineTuneItem.Visible = Command.GetCommand("ActionFineTuning").Visible;
            fineTuneItem.Enabled = true;

            // Creating a new scene is hidden, not just disabled, in single-scene mode.
            this.newSceneItem.Enabled = !this.SingleScene;
            this.newSceneItem.Visible = this.newSceneItem.Enabled;
                       
            // Setup for paste into storyboard.
            if (item == null)
            {
                // Right-click on empty space: only paste can apply, and fine tuning is hidden.
                startingSceneItem.Visible = false;
                editItem.Enabled = false;
                editItem.Visible = true;
                renameItem.Enabled = false;
                cutItem.Enabled = false;
                copyItem.Enabled = false;
                pasteItem.Enabled = this.CanPaste;
                deleteItem.Enabled = false;
                layoutItem.Enabled = false;
                resetItem.Enabled = false;
                formatItem.Enabled = false;

                fineTuneItem.Visible = false;
                return;
            }

            // selectedSlide and selectedScene can both be true when slides and scenes are selected
            // together.
            bool selectedSlide = SelectedItem != null && SelectedItem.IsScene == false;
            bool singleSelection = SelectedItemCount == 1;
            bool selectedScene = Items.Any(i => i.Selected && i.IsScene);

            // "Starting scene" is offered only for a single selected scene, and only when the
            // current scene is not already the story's primary one.
            startingSceneItem.Visible = singleSelection && selectedScene && ProjectProvider.CurrentScene != ProgramState.Story.Primary;
            editItem.Enabled = singleSelection && !selectedScene;
            editItem.Visible = !selectedScene && IsStoryView;
            renameItem.Enabled = singleSelection;
            cutItem.Enabled = CanCut;
            copyItem.Enabled = CanCopy;
            pasteItem.Enabled = CanPaste;
            deleteItem.Enabled = true;
            
            if (selectedSlide)
            {
                // Question bank slides lose the layout, reset and format entries. If the slide
                // lookup returns null, those entries stay available.
                var slide = FindSlideByGuid(SelectedItem.Guid);
                if (slide != null)
                {
                    selectedSlide = !(slide is IQuestionBankSlide);
                }
            }

            layoutItem.Visible = selectedSlide;
            layoutItem.Enabled = selectedSlide;
            resetItem.Visible = selectedSlide;
            resetItem.Enabled = selectedSlide;
            formatItem.Visible = selectedSlide;
            formatItem.Enabled = selectedSlide;
            // Refreshes the layout gallery so it matches the selection before the menu is shown.
            layoutPopup?.PopulateGallery();
        }

        /// <summary>
        /// Clears and rebuilds every menu entry. GroupName groups the entries, and commands are
        /// looked up by name each time an entry is activated.
        /// </summary>
        void PopulateEditMenu()
        {
            this.EditMenu.Menu.Items.Clear();

            collapseAllItem = new RibbonMenuItem(Resources.CollapseAllScenes) { GroupName = "Collapse" };
            collapseAllItem.Activate += CollapseAllItemActivate;
            this.editMenu.Menu.Items.Add(collapseAllItem);

            startingSceneItem = new RibbonMenuItem(Resources.AndStartingScene) { GroupName = "New" };
            startingSceneItem.Activate += (s, e) => Command.GetCommand("PrimaryScene").Execute();
            this.editMenu.Menu.Items.Add(startingSceneItem);

            newSceneItem = new RibbonMenuItem(Resources.AndNewScene) { GroupName = "New" };
            newSceneItem.Activate += (s, e) => Command.GetCommand("NewScene").Execute();
            this.editMenu.Menu.Items.Add(newSceneItem);

            newSlideItem = new RibbonMenuItem(Resources.NewAndSlide) { GroupName = "New"};
            // The new-slide gallery is refilled every time its submenu opens.
            RibbonAddSlidePopup slidePopup = new RibbonAddSlidePopup(this.newSlideItem.Items);
            this.EditMenu.Menu.Items.Add(newSlideItem); 

            this.newSlideItem.GetPopupWidget().BeforePopup += (sender, args) => slidePopup.PopulateGallery();

            editItem = new RibbonMenuItem(Resources.AndEdit) { GroupName = "Edit", Image = StockResources.GetSharedImage(StockImages.Edit)};
            editItem.Activate += (s, e) => EditSelectedSlide();
            this.editMenu.Menu.Items.Add(editItem);

            cutItem = new RibbonMenuItem(Resources.AndCut) { GroupName = "Clipboard", Image = StockResources.GetSharedImage(StockImages.Cut) };
            cutItem.Activate += (s, e) => Cut();
            this.editMenu.Menu.Items.Add(cutItem);

            copyItem = new RibbonMenuItem(Resources.AndCopy) { GroupName = "Clipboard", Image = StockResources.GetSharedImage(StockImages.Copy) };
            copyItem.Activate += (s, e) => Copy();
            this.editMenu.Menu.Items.Add(copyItem);

            pasteItem = new RibbonMenuItem(Resources.AndPaste) { GroupName = "Clipboard", Image = StockResources.GetSharedImage(StockImages.Paste) };
            pasteItem.Activate += (s, e) => Paste(default(PasteFormatting));
            this.editMenu.Menu.Items.Add(pasteItem);

            renameItem = new RibbonMenuItem(Resources.AndRename) { GroupName = "Slide" };
            renameItem.Activate += RenameItemActivate;
            this.editMenu.Menu.Items.Add(renameItem);

            duplicateItem = new RibbonMenuItem(Resources.DuAndplicate) { GroupName = "Slide" };
            duplicateItem.Activate += DuplicateItemActivate;
            this.editMenu.Menu.Items.Add(duplicateItem);

            deleteItem = new RibbonMenuItem(Resources.AndDelete) { GroupName = "Slide", Image = StockResources.GetSharedImage(StockImages.Delete) };
            deleteItem.Activate += (s, e) => DeleteSelected();
            this.editMenu.Menu.Items.Add(deleteItem);

            layoutItem = new RibbonMenuItem(Resources.AndLayout) { GroupName = "Layout" };
            this.editMenu.Menu.Items.Add(this.layoutItem);

            // The layout submenu holds the gallery from the RibbonChangeLayout command. Its parent
            // popup is cast so the gallery can be resized by width. Both casts throw if the types
            // differ.
            this.layoutPopup = ((RibbonChangeLayoutCommand)Command.GetCommand("RibbonChangeLayout")).GetPopup();
            this.layoutItem.Items.Add(this.layoutPopup.Gallery);

            var popup = (Zaldaren.Ribbon.Items.Menuing.Popup)this.layoutPopup.Gallery.ParentItem;
            popup.ResizableGallery = this.layoutPopup.Gallery;
            popup.ResizeType = PopupResizeType.Width;

            resetItem = new RibbonMenuItem(Resources.AndResetSlide) { GroupName = "Layout" };
            resetItem.Activate += (s, e) => Command.GetCommand("RibbonResetSlide").Execute();         
            this.editMenu.Menu.Items.Add(resetItem);

            formatItem = new RibbonMenuItem(Resources.FormatAndBackground) { GroupName = "Layout", Image = StockResources.GetSharedImage(StockImages.FormatBackground) };
            formatItem.Activate += FormatItemActivate;
            this.editMenu.Menu.Items.Add(formatItem);

            fineTuneItem = new RibbonMenuItem(Resources.ActionFineAndTuningDotDotDot) { GroupName = "Fine Tuning", Image = StockResources.GetSharedImage(StockImages.ActionFineTuning) };
            fineTuneItem.Activate += (s, e) => Command.GetCommand("ActionFineTuning").Execute();
            this.editMenu.Menu.Items.Add(fineTuneItem);
            // Visibility of fine tuning is decided later, in editmenu_BeforePopup.
            fineTuneItem.Enabled = true;
        }

        /// <summary>
        /// Toggles every scene: if all are collapsed, all expand; otherwise all collapse. For
        /// example, three scenes with one expanded all become collapsed. Painting is held off
        /// during the loop and resumes in finally.
        /// </summary>
        void CollapseAllItemActivate(object sender, EventArgs e)
        {
            using (new WaitCursor())
            {
                BeginInvalidate();
                try
                {
                    bool collapsed = AllScenesCollapsed();
                    foreach (var scene in SceneItems)
                    {
                        scene.Collapsed = !collapsed;
                    }
                }
                finally
                {
                    EndInvalidate();
                }
            }
        }

        void FormatItemActivate(object sender, EventArgs e)
        {
            // Hands the formatter every selected or multi-selected slide, with scenes excluded and
            // items mapped to slides by guid, before the background command runs.
            FormatterContext.Slides = Items.Cast<IStoryBoardItem>()
                .Where(item => item.IsScene == false && (item.MultiSelected || item.Selected))
                .Select(item => FindSlideByGuid(item.Guid))
                .Cast<ISlideBase>()
                .ToList();
            
            Command.GetCommand("FormatBackground").Execute();
        }

        void DuplicateItemActivate(object sender, EventArgs e)
        {
           Command.GetCommand<DuplicateCommand>().Execute();
        }

        void RenameItemActivate(object sender, EventArgs e)
        {
            if (SelectedItem != null)
            {
                // The title rectangle places the inline rename editor over the item's title.
                GetNewName(SelectedItem.TitleRectangle, SelectedItem);
            }
        }

        /// <summary>
        /// Flattens the board into table-of-contents order: each scene in SceneItems order,
        /// followed by its slides in group order. Null scenes and slides, results slides and slides
        /// that are not IBranchItem are skipped. For example, scene A holding slides 1, a results
        /// slide and 2 gives [A, 1, 2]. When SceneItems is null the list is empty.
        /// </summary>
        private IList<IBranchItem> GetTocOrder()
        {
            var list = new List<IBranchItem>();
            if (this.SceneItems == null)
            {
                return list;
            }
            var sceneTocItems = this.SceneItems.OfType<StoryBoardItemBase>().Select(sceneItem => sceneItem.Scene).Where(scene => scene != null);
            foreach (var scene in sceneTocItems)
            {
                list.Add(scene);

                var slideTocItems = this.SlideItemsInGroup(scene.Guid).OfType<StoryBoardItemBase>().Select(sc => sc.Slide).Where(slide => slide != null);
                foreach (var slide in slideTocItems)
                {
                    // A slide is left out only when it has an interaction and that interaction is
                    // an IResultsInteraction.
                    if ((slide.HasInteraction && slide.GetInteraction() is IResultsInteraction) == false) // Don't include result slides in the TOC
                    {
                        var toc = slide as IBranchItem;
                        if (toc != null)
                        {
                            list.Add(toc);
                        }
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Both the removing and removed events mark the owning slides' thumbnails for redraw.
        /// </summary>
        private void ProjectFile_ShapeRemoved(object sender, ShapeEventArgs e)
        {
            DoShapesRemoved(e.Shapes);
        }

        private void project_Disposing(object sender, EventArgs e)
        {
            // Marks that the story is being disposed.
            StoryDisposing = true;
        }

        /// <summary>
        /// The aspect ratio is updated before the thumbnail is marked dirty, so the redrawn
        /// thumbnail uses the new size. Items are then repositioned and the scrollbars refit.
        /// </summary>
        private void Project_ProjectSizeChanged(object sender, EventArgs e)
        {
            // On project size changed we need to update the thumbnails, when they refresh it will update the aspectratio
            foreach (var item in this.SlideItems.OfType<StoryBoardSlideItem>())
            {
                item.UpdateAspectRatio();
                item.SetThumbnailDirty();
            }

            // Refresh thumbnails
            this.PositionItems();

            this.RefreshScrollBars(true);
            this.ScrollIntoView();
        }

        private void ProjectFile_ShapeRemoving(object sender, ShapeEventArgs e)
        {
            DoShapesRemoved(e.Shapes);
        }

        /// <summary>
        /// A null list is ignored. Shapes whose slide has no slide item on the board are skipped by
        /// the as cast and ?. call.
        /// </summary>
        private void DoShapesRemoved(IReadOnlyList<IShape> shapes)
        {
            if (shapes == null)
            {
                return;
            }

            foreach (var shape in shapes)
            {
                (this.FindItemByGuid(shape.Slide.Guid) as StoryBoardSlideItem)?.SetThumbnailDirty();
            }
        }

        private void ProjectFile_BatchOperationDone(object sender, BatchOperationEventArgs e)
        {
            // Picks a follow-up by substring of the batch name, testing in order, so "ImportSL"
            // takes this branch even though it also contains "Import". A pending projectModified
            // forces this branch too. A name such as "DeleteSlides" falls to the third branch.
            // Names matching nothing cause no update.
            if (e.BatchOperation.Name.Contains("ImportSL")
                || e.BatchOperation.Name.Contains("SB Paste")
                || e.BatchOperation.Name.Contains("Creating Capture Slides")
                || e.BatchOperation.Name.Contains("MoveTo")
                || e.BatchOperation.Name.Contains("PlayerLayoutName")
                || e.BatchOperation.Name.Contains("Revert")
                || e.BatchOperation.Name.Contains("Interaction.Save")
                || e.BatchOperation.Name.Contains(Zaldaren.Resources.Properties.Resources.DeleteSpaceSlide)
                || this.projectModified)
            {
                // Resets the flag so the next batch is not forced down this branch.
                this.projectModified = false;

                if (e.BatchOperation.Name.Contains("PlayerLayoutName"))
                {
                    // we need to clear the drag so that we don't end up in a loop with this being  a recursive call
                    this.ClearDragItem(false);
                }

                this.UpdatingCompleteAsync();
            }
            else if (e.BatchOperation.Name.Contains("NewSlide"))
            {
                // New slides rebind the board immediately, drop the multi-selection and rebuild
                // the table of contents.
                this.UpdatingComplete();
                this.ClearMultiSelected(false);
                this.NotifyTocInvalidated();
            }
            else if (e.BatchOperation.Name.Contains("Delet") || e.BatchOperation.Name.Contains("Import"))
            {
                // Dirty makes TableOfContents_TocGenerating rebind before building the contents.
                UpdateEvent();
                Dirty = true;
                this.NotifyTocInvalidated();
            }
        }

        private void UpdatingCompleteAsync()
        {
            // Defers the rebind to whatever subscribes to the subject; if the subject is null,
            // nothing happens.
            this.UpdatingCompleteSubject?.OnNext(Unit.Default);
        }

        /// <summary>
        /// Rebinds the board to the current story while keeping the selection. In single-scene mode
        /// a full rebind happens only when the main form is not in storyboard view; otherwise only
        /// NotifySingleScene runs.
        /// </summary>
        void UpdatingComplete()
        {            
            if (this.SingleScene)
            {
                if (((Zaldaren.Design.Commands.Command.MainForm).View) != ViewType.StoryBoard)
                {
                    var saved = this.SaveSelection();
                    try
                    {
                        this.BindSingleScene(ProgramState.Story);
                    }
                    finally { this.LoadSelection(saved); }

                    // If we scroll into view when SB is focused that causes the SB to scroll to the item that was previously in sight (often the first scene)
                    // instead of stopping with the current item in view. 
                    ScrollIntoView();
                }
                else
                {
                    this.NotifySingleScene();
                }
            }
            else
            {
                var saved = this.SaveSelection();
                try
                {
                    this.Bind(ProgramState.Story, false, false);
                    this.NotifySingleScene();
                }
                finally { this.LoadSelection(saved); }
            }

            // set the selected slide when we receive a batch update because its the safest way to ensure that the 
            // the right slide is visible in the slide properties etc.
            var selectedSlides = MultiSelectedSlideItems();
            // With no slides multi-selected, the single selected slide is selected again and made
            // current. A selected scene is left as is.
            if (selectedSlides == null || selectedSlides.Count == 0) 
            {
                var selectedItem = SelectedItem;
                if (selectedItem != null && !selectedItem.IsScene)
                {
                    SetSelectedItem(selectedItem, false);
                    SetCurrentSlide(FindSlideByGuid(selectedItem.Guid));
                }
            }
        }

        /// <summary>
        /// The TOC invalidation message is suppressed in single-scene mode unless force is set. The
        /// cached project guid is updated before the message is sent.
        /// </summary>
        void NotifyTocInvalidated(bool force = false)
        {
           if (!this.SingleScene | force)
            {
                UpdateCachedProjectGuid();
                ApplicationDispatcher.Messages.Dispatch(new Invalidated());
            }
        }

        private void TableOfContents_TocGenerating(object sender, TocGeneratingEventArgs e)
        {
            // desginspeed code opens a file but doesnt have access to the storyboard save? we shouldnt even be here
            if (this.project != null && this.Dirty == true)
            {
                this.Bind(this.project, false, false);
            }

            e.Delegate(((ITableOfContentsProvider)this).TocOrder(e));
        }

        /// <summary>
        /// Returns true and releases the buffer when the client area no longer matches the buffer
        /// size. In single-scene mode it always returns false.
        /// </summary>
        bool CheckBuffer()
        {
            if (SingleScene == false)
            {
                // Check for resized controls
                if (currentBufferSize.Width != ClientRectangle.Width || currentBufferSize.Height != ClientRectangle.Height)
                {
                    DisposeGraphics();
                    return true;
                }
            }
            return false;
        }        
    }
}
