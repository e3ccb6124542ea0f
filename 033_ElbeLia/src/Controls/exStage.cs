/*
 * Extends the designer stage with zoom-and-pan editing and a special layout for question-bank draw
 * slides. In LightBox mode, the zoom-pan regions of the active slide are drawn over the slide.
 * Unselected regions are outlined, and a single selected region is shown with its surroundings
 * dimmed and with corner handles. Mouse down picks a handle, mouse move computes a preview
 * rectangle in movingzoompanrect, and mouse up commits that preview as one undoable change; arrow
 * keys nudge or resize the selected region through MoveSelection. In the other view mode, the
 * scale, matrix, clipping and display-size overrides render only the area under the current
 * zoom-pan rectangle, scaled to the story's output size. For IPlayerSlideDraw slides, painting
 * splits the stage into two clickable halves whose client rectangles drive hover tracking and the
 * dialogs opened on mouse up, and the stage also follows the story's project size and repaints
 * when slide numbers are rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using static Zaldaren.Instances;
using Zaldaren.Player;
using Zaldaren.Runtime.InteropServices;
using ElbeLia.Quiz;
using ElbeLia.Shared;
using ElbeLia.Slides;
using ElbeLia.Timeline.Model;
using ElbeLia.UI.Quiz;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Windows.Forms.Metro;
using System.Reactive.Linq;
using System.Threading;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups.Context;
using Zaldaren.Diagnostics.Instrumentation;
using ElbeLia.Timeline.View;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Video.Encoder;

namespace ElbeLia.Controls
{
    public sealed class exStage : Zaldaren.Design.Stage
    {
        /// <summary>
        /// Subscription to slide-number rebuild messages, kept so Dispose can end it.
        /// </summary>
        private readonly global::System.IDisposable slideNumberProviderSubscription;
        internal exStage()
        {
            // Listens on the application dispatcher for SlideNumberProvider Rebuilt messages and
            // runs the handler on the synchronization context that was current at construction;
            // each message clears the cached background and repaints both the stage and the slide
            // view.
            slideNumberProviderSubscription = Zaldaren.ApplicationDispatcher.Messages.Observe(typeof(global::ElbeLia.SlideNumbers.SlideNumberProvider.Messages.Rebuilt)).ObserveOn(SynchronizationContext.Current).Subscribe(_ => {
                UpdateBackground();
                Invalidate();
                SlideView.Refresh();
            });
        }
        /// <summary>
        /// Releases the base control first, then ends the slide-number subscription.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            slideNumberProviderSubscription?.Dispose();
        }
        /// <summary>
        /// Supplies the project-specific context popup in place of the base stage popup.
        /// </summary>
        protected override Zaldaren.Design.UI.Ribbon.Popups.Context.StageContextPopup CreateStageContextPopupInstance()
        {
            return new exStageContextPopup();
        }
        /// <summary>
        /// Only shape layers that opt in through CanHaveStageToolTip show their Tooltip; for a
        /// non-shape layer the as-cast gives null, the comparison with true fails, and the empty
        /// string means no tooltip.
        /// </summary>
        protected override string GetTooltip(Layer layer, MouseEventArgs e)
        {
            if ((layer as Zaldaren.Design.ShapeLayer)?.CanHaveStageToolTip != true)
            {
                return string.Empty;
            }

            return layer.Tooltip;
        }

        /// <summary>
        /// True only in slide-master view while the slide view's master strip is in Feedback mode;
        /// the three theme overrides below switch on this, and the cast requires SlideView to be an
        /// exSlideView.
        /// </summary>
        internal bool IsViewingFeedbackMaster()
        {
            return BaseCommand.View == Zaldaren.Design.UI.ViewType.SlideMaster
                && ((exSlideView)SlideView).Mode == SlideMasterStripMode.Feedback;
        }

        /// <summary>
        /// Like the font and text-style overrides below, this keeps the base override everywhere
        /// except the feedback master, where the formatter context's value is substituted.
        /// </summary>
        public override Zaldaren.Drawing.Theme.IThemeColors ThemeColorsOverride
        {
            get
            {
                if (!IsViewingFeedbackMaster())
                {
                    return base.ThemeColorsOverride;
                }

                // When showing styles in the slide master, we need to be sure that the styles and ribbon
                // galleries match. So we always use the context theme colors for the slide master.
                return FormatterContext.ThemeColorsOverride;
            }
        }

        public override Zaldaren.Drawing.Theme.IThemeFonts ThemeFontsOverride
        {
            get
            {
                if (!IsViewingFeedbackMaster())
                {
                    return base.ThemeFontsOverride;
                }

                // When showing styles in the slide master, we need to be sure that the styles and ribbon
                // galleries match. So we always use the context theme fonts for the slide master.
                return FormatterContext.ThemeFontsOverride;
            }
        }

        public override Zaldaren.Model.Text.TextStyles.ITextStyles TextStylesOverride
        {
            get
            {
                if (!IsViewingFeedbackMaster())
                {
                    return base.TextStylesOverride;
                }

                // When showing styles in the slide master, we need to be sure that the styles and ribbon
                // galleries match. So we always use the context text styles for the slide master.
                return FormatterContext.TextStylesOverride;
            }
        }

        /// <summary>
        /// Besides storing the slide, the setter moves the ProjectSizeChanged handler from the
        /// previous slide's Story to the new one, so size changes of a project no longer shown stop
        /// resizing this stage; slides whose project is not a Story get no handler.
        /// </summary>
        public override IShapeContainer Slide
        {
            get
            {
                return base.Slide;
            }

            set
            {
                // Detaching happens before base.Slide changes, while Slide still refers to the old
                // slide and its story.
                if (Slide != value && Slide != null)
                {
                    var st = Slide.Project as Story;
                    if (st != null) st.ProjectSizeChanged -= story_OutputSizeChanged;
                }
                base.Slide = value;
                if (Slide != null)
                {
                    var st = Slide.Project as Story;
                    if (st != null) st.ProjectSizeChanged += story_OutputSizeChanged;
                }
            }
        }

        /// <summary>
        /// Forwards the story's size event to the stage override so both paths share one resize
        /// routine.
        /// </summary>
        void story_OutputSizeChanged(object sender, EventArgs e)
        {
            OnProjectSizeChanged(e);
        }

        /// <summary>
        /// Copies the slide size into the stage dimensions, recomputes scrolling for the new
        /// extent, drops the cached background drawn at the old size, and repaints the stage and
        /// slide view. Nothing happens until a slide with a project is set.
        /// </summary>
        protected override void OnProjectSizeChanged(EventArgs e)
        {
            if (Slide != null && Slide.Project != null)
            {
                this.StageWidth = Slide.Size.Width;
                this.StageHeight = Slide.Size.Height;
                CalcAutoScroll(false, null);
                UpdateBackground();
                Invalidate();
                SlideView.Refresh();
            }
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);

            var shapes = FormatterContext.Shapes;
            // Custom buttons do not have a ribbon to go and edit and so we should treat them like the other layer types (play movie, sound, etc.)
            if (shapes.Count == 1 && shapes[0].Layer.DragEdge != DragEdge.Button)
            {
                // Stays false when the parent form is not a MainFormBase, so the preview below
                // still runs in that case.
                bool moved = false;

                var form = ParentForm as MainFormBase;
                if (form != null)
                {
                    var tab = form.Ribbon.SelectedTab;
                    form.UpdateEditingContext(true);
                    // If we moved to a different tab, then we don't want to continue
                    // with the double click because the actual context might change
                    // before the double click is actually processed
                    moved = tab != form.Ribbon.SelectedTab;
                }

                if (!moved)
                {
                    // With a single non-button shape selected, a sound in the formatter context
                    // gets the sound preview and returns; any other shape falls through to the
                    // movie preview command.
                    if (FormatterContext.Sound != null)
                    {
                        Command.GetCommand<RibbonSoundPreviewCommand>().Execute();
                        return;
                    }
                    Command.GetCommand<RibbonMoviePreviewCommand>().Execute();
                }
            }
        }

        protected override void PerformMouseUpSelection(RectangleF selectionBounds, MouseEventArgs mouseArgs)
        {
            // Runs the base rubber-band selection inside a stage selection-change activity scope;
            // the using block closes the scope even if the base selection throws.
            using (Zaldaren.Instances.EventSources.Stage.Activities.SelectionChange())
            {
                base.PerformMouseUpSelection(selectionBounds, mouseArgs);
            }
        }

        /// <summary>
        /// True when the active slide supports zoom-pan and reports that it has one; the scale,
        /// matrix and painting overrides use it to choose between base and zoom-pan behaviour.
        /// </summary>
        bool SlideHasZoomPan
        {
            get
            {
                var slide = GetZoomPanSlide();
                if (slide != null && slide.HasZoomPan)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// The active slide as a zoom-pan slide, or null when it does not implement
        /// IStorylineZoomPanSlideBase; zoom-pan code paths fall back to base behaviour or do
        /// nothing on null.
        /// </summary>
        IStorylineZoomPanSlideBase GetZoomPanSlide()
        {
            return ActiveSlideBase as IStorylineZoomPanSlideBase;
        }

        /// <summary>
        /// Which part of a zoom-pan region the current drag uses: one of the four corner resize
        /// handles, the move ring, or none when no drag is active.
        /// </summary>
        private enum DragHandles
        {
            none,
            move,
            tl,
            tr,
            bl,
            br
        }

        /// <summary>
        /// Set by OnMouseDown, read by OnMouseMove to shape the preview rectangle, and reset to
        /// none by OnMouseUp.
        /// </summary>
        DragHandles draghandle = DragHandles.none;

        /// <summary>
        /// While no drag is running and no mouse button is down, the getter hit-tests the current
        /// mouse position against each visible region of a shown, unlocked zoom-pan and returns a
        /// resize or move cursor; in every other case the base cursor applies.
        /// </summary>
        public override System.Windows.Forms.Cursor Cursor
        {
            get
            {
                if (draghandle == DragHandles.none && MouseButtons == MouseButtons.None)
                {
                    var slide = GetZoomPanSlide();

                    if (slide != null && !slide.ZoomPan.Locked && !slide.ZoomPan.Hidden)
                    {
                        var p = Control.MousePosition;
                        var clientp = PointToClient(p);

                        // Builds a synthetic mouse event at the cursor position so
                        // TransformMouseEvent can convert client coordinates into the stage
                        // coordinates that the region bounds use.
                        var args = new MouseEventArgs(MouseButtons, 0, clientp.X, clientp.Y, 0);

                        foreach (IZoomPanTimeLayerContext g in slide.ZoomPan.TimeLayerContexts)
                        {
                            if (ContextIsVisible(g))
                            {
                                var rect = Rectangle.Round(g.ZoomPanBounds.Bounds);

                                var stageargs = TransformMouseEvent(args);
                                Rectangle innerMoverect, outerMoverect, tl, tr, bl, br;
                                // The out arguments are given in a different order from the
                                // parameters (tl, tr, bl, br), so the local tl receives the
                                // top-right handle, tr the top-left, bl the bottom-right and br
                                // the bottom-left; with that mapping each corner gets the resize
                                // cursor along its own diagonal.
                                GetSizeHandleRects(rect, cachedhandlesize, out tr, out tl, out br, out bl);
                                GetMoveHandleRects(rect, out innerMoverect, out outerMoverect);

                                if (tl.Contains(stageargs.Location))
                                {
                                    return Cursors.SizeNESW;
                                }
                                else if (tr.Contains(stageargs.Location))
                                {
                                    return Cursors.SizeNWSE;
                                }
                                else if (bl.Contains(stageargs.Location))
                                {
                                    return Cursors.SizeNWSE;
                                }
                                else if (br.Contains(stageargs.Location))
                                {
                                    return Cursors.SizeNESW;
                                }
                                else if (g.Selected)
                                {
                                    // A selected region can be grabbed anywhere inside its outer
                                    // rectangle; when the point misses it, continue moves on to
                                    // the next region.
                                    if (outerMoverect.Contains(stageargs.Location))
                                    {
                                        return Cursors.SizeAll;
                                    }
                                    continue;
                                }
                                else
                                {
                                    // An unselected region is grabbed only on the band reaching 4
                                    // pixels either side of its edge, so presses in its interior
                                    // fall through to base handling.
                                    if (outerMoverect.Contains(stageargs.Location) && !innerMoverect.Contains(stageargs.Location))
                                    {
                                        return Cursors.SizeAll;
                                    }
                                }
                            }
                        }
                    }
                }

                return base.Cursor;
            }
            set
            {
                base.Cursor = value;
            }
        }
        /// <summary>
        /// True while the pointer is over a zoom-pan handle or a drag is in progress; OnMouseMove
        /// repaints when it changes.
        /// </summary>
        bool hovered = false;
        /// <summary>
        /// Preview bounds of the region being dragged, in stage coordinates, or Empty when there is
        /// nothing to commit; OnPaintEvents draws it and OnMouseUp writes it to the region.
        /// </summary>
        RectangleF movingzoompanrect = RectangleF.Empty;

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // On draw slides only the hover area is tracked, by testing the client rectangles
            // remembered from OnPaintStage against e.Location; base mouse handling is skipped
            // entirely.
            if (Slide is IPlayerSlideDraw)
            {
                if (bankrectangle.Contains(e.Location))
                {
                    HoverArea = SlideDrawHoverArea.Bank;
                }
                else if (drawrectangle.Contains(e.Location))
                {
                    HoverArea = SlideDrawHoverArea.Draw;
                }
                else
                {
                    HoverArea = SlideDrawHoverArea.None;
                }
                return;
            }

            // d stays true when neither a drag nor a handle hover claims the move; only then are
            // the default cursor and base handling applied.
            var d = true;
            var stageargs = TransformMouseEvent(e);
            var slide = GetZoomPanSlide();
            // Cleared on every move, so a preview exists only while the current move produces one.
            movingzoompanrect = RectangleF.Empty;
            var origHovered = hovered;
            hovered = false;

            if (draghandle != DragHandles.none)
            {
                hovered = true;
                d = false;
                // The dragged region is looked up again by Guid; if the zoom-pan became hidden or
                // locked, or the region is gone, no preview is computed.
                var layer = GetDraggingContext();

                if (layer != null)
                {
                    var rect = layer.ZoomPanBounds.Bounds;
                    var x = rect;
                    // Resizing keeps the region's aspect ratio: the height follows the mouse Y,
                    // the width is height divided by ratio, and the corner opposite the handle
                    // stays put. For a 100 by 50 region at (20,30) dragged by the bottom-right
                    // handle to Y = 130, ratio is 0.5, height becomes 100 and width 200.
                    var ratio = (float)x.Height / (float)x.Width;

                    switch (draghandle)
                    {
                        case DragHandles.tl:
                            rect.Height = x.Bottom - stageargs.Y;
                            rect.Width = rect.Height / ratio;
                            rect.Y = x.Bottom - rect.Height;
                            rect.X = x.Right - rect.Width;
                            break;
                        case DragHandles.tr:
                            rect.Height = x.Bottom - stageargs.Y;
                            rect.Width = rect.Height / ratio;
                            rect.Y = x.Bottom - rect.Height;
                            break;
                        case DragHandles.bl:
                            rect.Height = stageargs.Y - x.Top;
                            rect.Width = rect.Height / ratio;
                            rect.X = x.Right - rect.Width;
                            break;
                        case DragHandles.br:
                            rect.Height = stageargs.Y - x.Top;
                            rect.Width = rect.Height / ratio;
                            break;
                        case DragHandles.move:
                            // Moving keeps the grab offset recorded at mouse down, so the region
                            // does not jump to put its corner under the pointer.
                            rect.X = stageargs.X - mousedownloc.X;
                            rect.Y = stageargs.Y - mousedownloc.Y;
                            break;
                    }

                    if (slide != null)
                    {
                        // A region taller than the slide is replaced by the full slide. The
                        // position is then pushed back inside, left and top edges first and right
                        // and bottom edges last, so the later rules win when both apply.
                        if (rect.Height > slide.Size.Height)
                        {
                            rect = new RectangleF(new PointF(0, 0), slide.Size);
                        }

                        if (rect.X < 0)
                        {
                            rect.X = 0;
                        }
                        if (rect.Y < 0)
                        {
                            rect.Y = 0;
                        }
                        if (rect.Right > Slide.Size.Width)
                        {
                            rect.X = Slide.Size.Width - rect.Width;
                        }
                        if (rect.Bottom > Slide.Size.Height)
                        {
                            rect.Y = Slide.Size.Height - rect.Height;
                        }

                        movingzoompanrect = rect.NormalizeRectangle();
                    }

                    Invalidate();
                }
            }
            else if (slide != null && !slide.ZoomPan.Locked && !slide.ZoomPan.Hidden)
            {
                // Hover hit-test used when nothing is being dragged. It stops at the first region
                // that claims the pointer, so overlapping regions are resolved in
                // TimeLayerContexts order.
                foreach (IZoomPanTimeLayerContext g in slide.ZoomPan.TimeLayerContexts)
                {
                    if (ContextIsVisible(g))
                    {
                        var rect = Rectangle.Round(g.ZoomPanBounds.Bounds);

                        Rectangle innerMoverect, outerMoverect, tl, tr, bl, br;
                        GetSizeHandleRects(rect, cachedhandlesize, out tr, out tl, out br, out bl);
                        GetMoveHandleRects(rect, out innerMoverect, out outerMoverect);

                        if (tl.Contains(stageargs.Location))
                        {
                            hovered = true;
                            d = false;
                            Cursor = Cursors.SizeNESW;
                        }
                        else if (tr.Contains(stageargs.Location))
                        {
                            hovered = true;
                            d = false;
                            Cursor = Cursors.SizeNWSE;
                        }
                        else if (bl.Contains(stageargs.Location))
                        {
                            hovered = true;
                            d = false;
                            Cursor = Cursors.SizeNWSE;
                        }
                        else if (br.Contains(stageargs.Location))
                        {
                            hovered = true;
                            d = false;
                            Cursor = Cursors.SizeNESW;
                        }
                        else if (g.Selected)
                        {
                            if (outerMoverect.Contains(stageargs.Location))
                            {
                                Cursor = Cursors.SizeAll;
                                hovered = true;
                                d = false;
                            }
                        }
                        else
                        {
                            if (outerMoverect.Contains(stageargs.Location) && !innerMoverect.Contains(stageargs.Location))
                            {
                                Cursor = Cursors.SizeAll;
                                hovered = true;
                                d = false;
                            }
                        }
                        if (!d) break;
                    }
                }
            }
            // Repaints only when the hover state flips, not on every mouse move.
            if (origHovered != hovered)
            {
                Invalidate();
            }
            if (d)
            {
                Cursor = Cursors.Default;
                base.OnMouseMove(e);
            }
        }

        /// <summary>
        /// Identifies the dragged or last-grabbed region by Guid rather than by reference, so
        /// GetDraggingContext re-finds it among the current TimeLayerContexts; Guid.Empty means
        /// none.
        /// </summary>
        Guid dragcontextguid = Guid.Empty;
        /// <summary>
        /// Offset from the region's top-left corner to the press point, in stage coordinates; used
        /// only for moves.
        /// </summary>
        PointF mousedownloc = PointF.Empty;

        /// <summary>
        /// Returns null when the slide is not a zoom-pan slide, when its zoom-pan is hidden or
        /// locked, or when no region carries dragcontextguid; the callers then skip preview, commit
        /// and keyboard moves.
        /// </summary>
        private IZoomPanTimeLayerContext GetDraggingContext()
        {
            var slide = GetZoomPanSlide();
            if (slide != null && !slide.ZoomPan.Hidden && !slide.ZoomPan.Locked)
            {
                foreach (IZoomPanTimeLayerContext g in slide.ZoomPan.TimeLayerContexts)
                {
                    if (g.Guid == dragcontextguid)
                    {
                        return g;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Which half of a draw slide the pointer is over. The two rectangles are client-space hit
        /// areas recorded by the last OnPaintStage.
        /// </summary>
        SlideDrawHoverArea hoverarea = SlideDrawHoverArea.None;
        Rectangle bankrectangle = Rectangle.Empty;
        Rectangle drawrectangle = Rectangle.Empty;
        private enum SlideDrawHoverArea
        {
            None,
            Draw,
            Bank
        }

        /// <summary>
        /// Setting a new value repaints so the hot half is redrawn highlighted; setting the same
        /// value does nothing.
        /// </summary>
        SlideDrawHoverArea HoverArea
        {
            get
            {
                return hoverarea;
            }
            set
            {
                if (hoverarea != value)
                {
                    hoverarea = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// A press on a zoom-pan handle starts a drag and selects only that region; any other press
        /// goes to base handling and then deselects every zoom-pan region.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            var stageargs = TransformMouseEvent(e);
            mousedownloc = PointF.Empty;

            var slide = GetZoomPanSlide();

            // Resets the scene view's selection for the active slide before any hit-testing takes
            // place.
            var view = (exSlideView)SlideView;
            if (view.SceneView != null)
            {
                view.SceneView.ResetSelection(slide);
            }

            draghandle = DragHandles.none;
            IZoomPanTimeLayerContext layer = null;

            // Handles can be grabbed only in LightBox mode on a shown, unlocked zoom-pan, and only
            // for regions that ContextIsVisible accepts at the current playhead time.
            if (slide != null && ZoomPanViewMode == ZoomPanViewModes.LightBox && !slide.ZoomPan.Locked && !slide.ZoomPan.Hidden)
            {
                foreach (IZoomPanTimeLayerContext g in slide.ZoomPan.TimeLayerContexts)
                {
                    if (ContextIsVisible(g))
                    {
                        var rect = Rectangle.Round(g.ZoomPanBounds.Bounds);

                        Rectangle innerMoverect, outerMoverect;
                        GetMoveHandleRects(rect, out innerMoverect, out outerMoverect);

                        Rectangle tl, tr, bl, br;
                        GetSizeHandleRects(rect, cachedhandlesize, out tl, out tr, out bl, out br);

                        if (tl.Contains(stageargs.Location))
                        {
                            draghandle = DragHandles.tl;
                        }
                        else if (tr.Contains(stageargs.Location))
                        {
                            draghandle = DragHandles.tr;
                        }
                        else if (bl.Contains(stageargs.Location))
                        {
                            draghandle = DragHandles.bl;
                        }
                        else if (br.Contains(stageargs.Location))
                        {
                            draghandle = DragHandles.br;
                        }
                        else if (g.Selected)
                        {
                            if (outerMoverect.Contains(stageargs.Location))
                            {
                                draghandle = DragHandles.move;
                            }
                        }
                        else
                        {
                            if (outerMoverect.Contains(stageargs.Location) && !innerMoverect.Contains(stageargs.Location))
                            {
                                draghandle = DragHandles.move;
                            }
                        }

                        // The first region whose handle was hit wins, and the loop stops so later
                        // overlapping regions are not considered.
                        if (draghandle != DragHandles.none)
                        {
                            layer = g;
                            break;
                        }
                    }
                }
            }

            if (layer != null)
            {
                Focus();
                // Puts the stage into ZoomPan state and remembers the region, so the following
                // moves drag it instead of running base selection.
                SetState((int)SlideViewState.ZoomPan, true);
                dragcontextguid = layer.Guid;
                var rect = Rectangle.Round(layer.ZoomPanBounds.Bounds);

                // For a region at (20,30) pressed at (50,45), the offset is (30,15), and
                // OnMouseMove places the region at the pointer minus this offset.
                mousedownloc = new PointF(stageargs.X - rect.X, stageargs.Y - rect.Y);

                // clear all other selections
                Slide.Shapes.Layers.ClearSelection(SelectionReason.ClearAll);

                // After all layer selections are cleared, only the grabbed region's layer is
                // selected and the others are deselected; the selection-change notification is
                // sent for the selected one.
                foreach (IZoomPanTimeLayerContext g in slide.ZoomPan.TimeLayerContexts)
                {
                    if (g == layer)
                    {
                        g.Layer.Select(SelectionReason.MouseDown);
                        Command.NotifyShapeSelectionChanged();
                    }
                    else
                    {
                        g.Layer.Deselect(SelectionReason.MouseDown);
                    }
                }
            }
            else
            {
                base.OnMouseDown(e);
                if (slide != null)
                {
                    var selectChanged = false;

                    // Skipped when OnMouseDown is entered while OnMouseUp's try block is running.
                    // Otherwise the drag target is forgotten and every region is deselected, with
                    // a repaint and notification only if one had been selected.
                    if (!inmouseupevent)
                    {
                        dragcontextguid = Guid.Empty;
                        foreach (IZoomPanTimeLayerContext g in slide.ZoomPan.TimeLayerContexts)
                        {
                            if (g.Layer.Selected)
                            {
                                selectChanged = true;
                            }
                            g.Layer.Deselect(SelectionReason.ClearAll);
                        }
                        if (selectChanged)
                        {
                            InvalidateStage();
                            Command.NotifyShapeSelectionChanged();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True only inside OnMouseUp's try block; OnMouseDown reads it.
        /// </summary>
        bool inmouseupevent = false;

        /// <summary>
        /// Base mouse-up runs only when no zoom-pan handle is being dragged. A left click on a
        /// question-bank slide's hover area opens the matching dialog or page and returns early,
        /// which skips the zoom-pan commit below; the finally block clears inmouseupevent on either
        /// path.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            inmouseupevent = true;

            try
            {
                if (draghandle == DragHandles.none)
                {
                    base.OnMouseUp(e);
                }

                if (e.Button == MouseButtons.Left)
                {
                    var questionBankSlide = Slide as IQuestionBankSlide;
                    if (questionBankSlide != null && HoverArea != SlideDrawHoverArea.None)
                    {
                        if (HoverArea == SlideDrawHoverArea.Draw)
                        {
                            QuestionBankSlideDialogReturnArgs args;
                            // A confirmed edit dialog returns either a bank scene or a question
                            // slide to open, and the bank scene is checked first.
                            if (QuestionBankSlideDialog.ShowForEdit(questionBankSlide, out args))
                            {
                                if (args.EditBankScene != null)
                                {
                                    ProgramState.MainForm.ShowQuestionBanksPage(args.EditBankScene);
                                }
                                else if (args.EditQuestionSlide != null)
                                {
                                    ProgramState.MainForm.ShowSlidePage(args.EditQuestionSlide as ISlidePage);
                                }
                            }
                        }
                        else if (HoverArea == SlideDrawHoverArea.Bank)
                        {
                            var bankscene = questionBankSlide.GetQuestionBankScene();
                            if (bankscene != null)
                            {
                                ProgramState.MainForm.ShowQuestionBanksPage(bankscene);
                            }
                        }
                        // Resetting the hover area removes the highlight before the early return.
                        HoverArea = SlideDrawHoverArea.None;
                        return;
                    }
                }
            }
            finally
            {
                inmouseupevent = false;
            }

            var zoomPanSlide = GetZoomPanSlide();
            if (zoomPanSlide != null)
            {
                var layer = GetDraggingContext();
                // Commits the preview only when one exists and differs from the stored bounds. The
                // change is made inside an undo group named by the zoom location resource, with
                // Invalidate passed in, so it becomes a single undoable step.
                if (movingzoompanrect != RectangleF.Empty && layer != null && layer.Bounds != movingzoompanrect)
                {
                    using (var x = zoomPanSlide.UndoManager.BeginUndoGrouping(ElbeLia.Properties.Resources.ZoomLocationTransactionName, Invalidate))
                    {
                        x.Add(layer);
                        layer.Bounds = movingzoompanrect;
                    }
                }

                if (layer != null)
                {
                    // A release with no drag handle and no preview deselects the remembered
                    // region; a release that ended a drag or left a preview keeps it selected.
                    if (draghandle == DragHandles.none && movingzoompanrect == RectangleF.Empty)
                    {
                        layer.Layer.Deselect(SelectionReason.MouseUp);
                    }
                    else
                    {
                        layer.Layer.Select(SelectionReason.MouseUp);
                    }

                    layer.Invalidate();
                }

                // Ends the drag; movingzoompanrect is left as is until the next mouse move clears
                // it.
                draghandle = DragHandles.none;
            }
        }

        /// <summary>
        /// After base keyboard handling, a selected zoom-pan region is also nudged or resized
        /// inside its own undo group, and FixNewLoc clamps the result to the slide.
        /// </summary>
        protected override void MoveSelection(MoveDirection move, bool fine, bool size)
        {
            base.MoveSelection(move, fine, size);

            var slide = GetZoomPanSlide();
            if (slide != null)
            {
                var layer = GetDraggingContext();
                if (layer != null && layer.Selected)
                {
                    // The arrow direction becomes a unit step on one axis; without fine, the step
                    // is multiplied by GridSpacing, so with a spacing of 10 a Right press moves
                    // the region 10 units.
                    float x = move == MoveDirection.Left ? -1 : move == MoveDirection.Right ? 1 : 0;
                    float y = move == MoveDirection.Up ? -1 : move == MoveDirection.Down ? 1 : 0;

                    if (!fine)
                    {
                        x *= GridSpacing;
                        y *= GridSpacing;
                    }

                    var newLoc = layer.Bounds;

                    if (size)
                    {
                        // Resizing follows the slide's aspect ratio: on a 720 by 540 slide the
                        // ratio is 0.75, so a fine Right press adds 1 to the width and 0.75 to the
                        // height. Left or Up give a negative step and shrink the region, while its
                        // top-left corner stays fixed.
                        var ratio = (float)slide.Size.Height / (float)slide.Size.Width;
                        var xx = x == 0 ? y : x;
                        newLoc.Width += xx;
                        newLoc.Height += xx * ratio;
                    }
                    else
                    {
                        newLoc.Offset(x, y);
                    }

                    using (var x2 = slide.UndoManager.BeginUndoGrouping(ElbeLia.Properties.Resources.ZoomLocationTransactionName, Invalidate))
                    {
                        x2.Add(layer);
                        layer.Bounds = FixNewLoc(newLoc);
                    }

                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Any layer-selection change deselects every zoom-pan region before base handling runs;
        /// the notification is sent once per region.
        /// </summary>
        protected override void OnSelectionChanged(LayerSelectionEventArgs e)
        {
            var slide = GetZoomPanSlide();
            if (slide != null)
            {
                foreach (IZoomPanTimeLayerContext g in slide.ZoomPan.TimeLayerContexts)
                {
                    g.Layer.Deselect(e.Reason);
                    Command.NotifyShapeSelectionChanged();
                }
            }
            base.OnSelectionChanged(e);
        }

        /// <summary>
        /// Clamps the size first and the position second, so the result fits the slide. On a 720 by
        /// 540 slide, bounds (700, -10, 100, 50) become X = 620 and Y = 0.
        /// </summary>
        private RectangleF FixNewLoc(RectangleF bds)
        {
            if (bds.Width > Slide.Size.Width)
            {
                bds.Width = Slide.Size.Width;
            }

            if (bds.Height > Slide.Size.Height)
            {
                bds.Height = Slide.Size.Height;
            }

            if (bds.Right > Slide.Size.Width)
            {
                bds.X = Slide.Size.Width - bds.Width;
            }

            if (bds.Left < 0)
            {
                bds.X = 0;
            }

            if (bds.Bottom > Slide.Size.Height)
            {
                bds.Y = Slide.Size.Height - bds.Height;
            }

            if (bds.Top < 0)
            {
                bds.Y = 0;
            }

            return bds;
        }

        /// <summary>
        /// Clearing the background cache makes the next paint redraw the background; callers
        /// invalidate separately.
        /// </summary>
        public void UpdateBackground()
        {
            ClearBackgroundCache();
        }

        /// <summary>
        /// For draw slides the zoom fits the whole stage into the client area after padding and
        /// margins. With 40 units of padding plus margin in each direction, a 1000 by 800 client
        /// and a 720 by 540 stage give min(960/720, 760/540) = 1.333, which floors to 133. A zero
        /// stage size falls back to the base value.
        /// </summary>
        public override float ZoomPercent
        {
            get
            {
                if (Slide is IPlayerSlideDraw)
                {
                    if (StageWidth == 0 || StageHeight == 0)
                    {
                        return base.ZoomPercent;
                    }

                    var w = StagePadding * 2 + Margins.Width;
                    var h = StagePadding * 2 + Margins.Height;

                    return (int)Math.Floor(Math.Min((float)(ClientSize.Width - w) / (float)StageWidth, (float)(ClientSize.Height - h) / (float)StageHeight) * 100);
                }
                return base.ZoomPercent;
            }
            set
            {
                base.ZoomPercent = value;
            }
        }

        /// <summary>
        /// Draws one labelled half of a draw slide inside r, shrunk by 10 pixels per side. The hot
        /// state fills a rounded panel with a gradient, strokes it twice and writes dark text;
        /// otherwise the text is drawn in gray and again in white one pixel down and right.
        /// </summary>
        void DrawArea(Graphics g, Rectangle r, StringFormat sf, Font font, string text, bool hot)
        {
            r.Inflate(-10, -10);
            var r2 = r;
            r2.Offset(1, 1);

            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

            if (hot)
            {
                using (var path = Zaldaren.Drawing.DrawingHelper.GetRoundedPath(r, 20))
                using (var oborder = new Pen(Color.FromArgb(236, 238, 242), 2f))
                using (var border = new Pen(Color.FromArgb(119, 126, 136)))
                using (var brush = new LinearGradientBrush(drawrectangle, Color.FromArgb(244, 246, 250), Color.FromArgb(246, 248, 251), LinearGradientMode.Vertical))
                {
                    // Form light
                    var cblend = new ColorBlend(4);
                    // start color
                    cblend.Positions[0] = 0.00f;
                    cblend.Colors[0] = Color.White;
                    // nomarl transition
                    cblend.Positions[1] = 0.5f;
                    cblend.Colors[1] = Color.White;
                    // memory color
                    cblend.Positions[2] = 0.5f;
                    cblend.Colors[2] = Color.FromArgb(244, 246, 250);
                    // end color
                    cblend.Positions[3] = 1f;
                    cblend.Colors[3] = Color.FromArgb(246, 248, 251);

                    g.FillPath(brush, path);
                    g.DrawPath(oborder, path);
                    g.DrawPath(border, path);
                }

                using (var tbrush = new SolidBrush(Color.FromArgb(75, 81, 91)))
                {
                    g.DrawString(text, font, tbrush, r, sf);
                }
            }
            else
            {
                g.DrawString(text, font, System.Drawing.Brushes.Gray, r, sf);
                g.DrawString(text, font, System.Drawing.Brushes.White, r2, sf);
            }
        }

        /// <summary>
        /// Maps a rectangle through a matrix by transforming its top-left and bottom-right corners
        /// and rebuilding it from those two points; OnPaintStage uses it to turn stage-space halves
        /// into client-space hit rectangles.
        /// </summary>
        Rectangle TransformRect(Matrix x, Rectangle r)
        {
            var p1 = r.Location;
            var p2 = new Point(r.Right, r.Bottom);
            var pts = new[] { p1, p2 };
            x.TransformPoints(pts);
            p1 = pts[0];
            p2 = pts[1];
            return Rectangle.FromLTRB(p1.X, p1.Y, p2.X, p2.Y);
        }

        /// <summary>
        /// For draw slides the stage shows two stacked halves instead of slide content, and the
        /// transformed rectangles saved here are what OnMouseMove tests. Other slides use base
        /// painting.
        /// </summary>
        protected override void OnPaintStage(PaintLayeredEventArgs e)
        {
            if (Slide is IPlayerSlideDraw)
            {
                var width = StageWidth;
                var height = StageHeight;
                var rect = Rectangle.Round(StageRectangle);
                // A stage of one pixel or less in either direction draws nothing and leaves the
                // stored hit rectangles unchanged.
                if (rect.Width > 1 && rect.Height > 1)
                {
                    var g = e.Graphics;

                    gdi32.DrawXORRectangle(g, rect);

                    using (var font = new DeviceIndependentFont(MetroTheme.Fontname, 36, FontStyle.Regular))
                    using (var sf = new StringFormat(StringFormat.GenericDefault))
                    using (var matrix = g.Transform)
                    {
                        sf.LineAlignment = StringAlignment.Center;
                        sf.Alignment = StringAlignment.Center;

                        // The top half in stage units: for a 720 by 540 stage it is (0, 0, 720,
                        // 270), and after the offset below, the bank half is (0, 270, 720, 270).
                        rect = new Rectangle(0, 0, width, height / 2);
                        drawrectangle = TransformRect(matrix, rect);

                        // The client hit area is shrunk by 10 pixels per side, like the inset
                        // DrawArea applies to the panel.
                        drawrectangle.Inflate(-10, -10);

                        g.SmoothingMode = SmoothingMode.AntiAlias;
                        g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

                        DrawArea(g, rect, sf, font, ElbeLia.Properties.Resources.ClickViewSlideDraw, HoverArea == SlideDrawHoverArea.Draw);

                        rect.Offset(0, rect.Height);
                        bankrectangle = TransformRect(matrix, rect);
                        bankrectangle.Inflate(-10, -10);

                        DrawArea(g, rect, sf, font, ElbeLia.Properties.Resources.ClickViewQuestionBank, HoverArea == SlideDrawHoverArea.Bank);
                    }
                    return;
                }
            }
            else
            {
                base.OnPaintStage(e);
            }
        }

        /// <summary>
        /// After base painting, LightBox mode overlays the zoom-pan regions. Each visible region
        /// that is not a selected region of an unlocked zoom-pan gets a dotted light-green outline,
        /// and the selected ones are gathered for highlighting.
        /// </summary>
        protected override void OnPaintEvents(PaintLayeredEventArgs e)
        {
            base.OnPaintEvents(e);

            var slide = GetZoomPanSlide();
            if (ZoomPanViewMode == ZoomPanViewModes.LightBox && slide != null && slide.HasZoomPan)
            {
                // Nothing is overlaid when the background is locked and drawbitmap is set, or when
                // the zoom-pan is hidden.
                if (LockBackground && drawbitmap != null) return;
                if (slide.ZoomPan.Hidden) return;

                using (var path = new GraphicsPath())
                {
                    var rub = new Rectangle(0, 0, Slide.Size.Width, Slide.Size.Height);
                    // The path starts with the full slide rectangle, and each selected region
                    // added to it becomes a hole under the default alternate fill mode, so
                    // FillPath dims everything outside the region.
                    path.AddRectangle(rub);
                    var bounds = new List<Rectangle>();
                    foreach (IZoomPanTimeLayerContext g in slide.ZoomPan.TimeLayerContexts)
                    {
                        if (ContextIsVisible(g))
                        {
                            var rect = Rectangle.Round(g.ZoomPanBounds.Bounds);
                            if (g.Selected && !slide.ZoomPan.Locked)
                            {
                                if (g.Guid == dragcontextguid)
                                {
                                    // The region being dragged is drawn at its preview bounds
                                    // rather than its stored ones.
                                    if (movingzoompanrect != RectangleF.Empty)
                                    {
                                        rect = Rectangle.Round(movingzoompanrect);
                                    }
                                }
                                bounds.Add(rect);
                                path.AddRectangle(rect);
                            }
                            else
                            {
                                using (var pen = new Pen(Color.LightGreen, 2f))
                                {
                                    pen.DashStyle = DashStyle.Dot;
                                    e.Graphics.DrawRectangle(pen, rect);
                                }
                            }
                        }
                    }

                    // Dimming and handles appear only when exactly one region is selected; when
                    // several are selected, each gets only its outline.
                    if (bounds.Count == 1)
                    {
                        using (var brush = new SolidBrush(Color.FromArgb(150, Color.Black)))
                        {
                            e.Graphics.FillPath(brush, path);
                        }
                    }

                    foreach (var rect in bounds)
                    {
                        var drawHandles = bounds.Count == 1 && !slide.ZoomPan.Locked;
                        PaintSelectedZoomPan(e.Graphics, rect, drawHandles);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the move ring around a region: inner is shrunk and outer grown by 4 pixels per
        /// side, so for (10,10,100,50) inner is (14,14,92,42) and outer is (6,6,108,58).
        /// </summary>
        private void GetMoveHandleRects(Rectangle zoomPanRect, out Rectangle inner, out Rectangle outer)
        {
            inner = zoomPanRect;
            inner.Inflate(-4, -4);

            outer = zoomPanRect;
            outer.Inflate(4, 4);
        }

        /// <summary>
        /// Each corner handle is a handleSize box centred on that corner; with the 4 by 4 default,
        /// the top-left handle of (10,10,100,50) is (8,8,4,4). Integer halving drops the remainder
        /// for odd sizes.
        /// </summary>
        private void GetSizeHandleRects(Rectangle zoomPanRect, Size handleSize, out Rectangle tl, out Rectangle tr, out Rectangle bl, out Rectangle br)
        {
            tl = new Rectangle(zoomPanRect.X - handleSize.Width / 2, zoomPanRect.Y - handleSize.Height / 2, handleSize.Width, handleSize.Height);
            tr = new Rectangle(zoomPanRect.Right - handleSize.Width / 2, zoomPanRect.Y - handleSize.Height / 2, handleSize.Width, handleSize.Height);
            bl = new Rectangle(zoomPanRect.X - handleSize.Width / 2, zoomPanRect.Bottom - handleSize.Height / 2, handleSize.Width, handleSize.Height);
            br = new Rectangle(zoomPanRect.Right - handleSize.Width / 2, zoomPanRect.Bottom - handleSize.Height / 2, handleSize.Width, handleSize.Height);
        }

        /// <summary>
        /// Handle size used for hit-testing. It starts at 4 by 4 and is replaced by the handle
        /// image's size whenever handles are painted, so hit areas match what was last drawn.
        /// </summary>
        Size cachedhandlesize = new Size(4, 4);

        /// <summary>
        /// Outlines a selected region in lime green and, when drawHandles is set, draws the handle
        /// image at all four corners.
        /// </summary>
        private void PaintSelectedZoomPan(Graphics g, Rectangle rect, bool drawHandles)
        {
            var slide = GetZoomPanSlide();
            using (var pen = new Pen(Color.LimeGreen))
            {
                g.DrawRectangle(pen, rect);
            }

            if (drawHandles)
            {
                var handle = SR.GetSharedImage(SharedImages._8pxsquare_handle);
                cachedhandlesize = handle.Size;
                Rectangle tl, tr, bl, br;
                GetSizeHandleRects(rect, handle.Size, out tr, out tl, out br, out bl);
                var rr = new Rectangle(0, 0, handle.Width, handle.Height);
                g.DrawImage(handle, tl, rr, GraphicsUnit.Pixel);
                g.DrawImage(handle, tr, rr, GraphicsUnit.Pixel);
                g.DrawImage(handle, bl, rr, GraphicsUnit.Pixel);
                g.DrawImage(handle, br, rr, GraphicsUnit.Pixel);
            }
        }

        /// <summary>
        /// When the slide shows only objects at the playhead, a region counts as visible for times
        /// from StartTime up to but not including EndTime; otherwise every region is visible.
        /// </summary>
        private bool ContextIsVisible(IZoomPanTimeLayerContext context)
        {
            if (Slide.OnlyShowObjectsAtPlayhead)
            {
                var pTime = Zaldaren.Design.ProjectFile.TimelineService.CurrentTime;
                return (pTime >= context.StartTime && pTime < context.EndTime);
            }
            return true;
        }

        /// <summary>
        /// The area the zoom-pan view frames at the playhead: the current zoom-pan bounds if one is
        /// active, else the slide's static zoom-pan bounds, else the whole slide for slides without
        /// zoom-pan.
        /// </summary>
        private RectangleF PlayheadZoomPanRect
        {
            get
            {
                if (Slide == null)
                {
                    return new RectangleF(0, 0, Height, Width);
                }
                var slideRect = new RectangleF(0, 0, Slide.Size.Width, Slide.Size.Height);
                var slide = GetZoomPanSlide();
                if (slide != null)
                {
                    slideRect = slide.StaticZoomPanBounds;
                    if (slide.CurrentZoomPan != null)
                    {
                        slideRect = slide.CurrentZoomPan.Bounds;
                    }
                }
                return slideRect;
            }
        }

        /// <summary>
        /// Starts in LightBox mode, where regions are edited over the full slide.
        /// </summary>
        ZoomPanViewModes zoompanviewmode = ZoomPanViewModes.LightBox;

        /// <summary>
        /// Switching mode notifies commands that the view changed, recomputes scrolling for the new
        /// display size and repaints at once; assigning the current mode does nothing.
        /// </summary>
        public ZoomPanViewModes ZoomPanViewMode
        {
            get
            {
                return zoompanviewmode;
            }
            set
            {
                if (zoompanviewmode != value)
                {
                    zoompanviewmode = value;

                    Command.NotifyViewChanged();
                    CalcAutoScroll(false, null);
                    Refresh();
                }
            }
        }

        /// <summary>
        /// Outside LightBox, a slide with zoom-pan is laid out at the story's output size, matching
        /// the scale overrides that stretch the framed area to that size.
        /// </summary>
        protected override Size GetStageSizeForDisplayRect()
        {
            if (ZoomPanViewMode == ZoomPanViewModes.LightBox || !SlideHasZoomPan)
            {
                return base.GetStageSizeForDisplayRect();
            }

            if (GetZoomPanSlide() != null)
            {
                return (Slide.Project as Story).OutputSize;
            }
            else
            {
                return base.GetStageSizeForDisplayRect();
            }
        }

        /// <summary>
        /// In LightBox mode with zoom-pan, the viewport is the playhead's zoom-pan rectangle;
        /// otherwise the base viewport applies.
        /// </summary>
        public override RectangleF ViewPort
        {
            get
            {
                if (SlideHasZoomPan && ZoomPanViewMode == ZoomPanViewModes.LightBox)
                {
                    return PlayheadZoomPanRect;
                }
                return base.ViewPort;
            }
        }
        /// <summary>
        /// In LightBox mode with zoom-pan, layers are left out of the display-rectangle
        /// calculation.
        /// </summary>
        protected override Rectangle GetDisplayRect(ref float offsetX, ref float offsetY, float scaleX, float scaleY, bool includeLayers)
        {
            if (GetZoomPanSlide() != null && ZoomPanViewMode == ZoomPanViewModes.LightBox && SlideHasZoomPan)
            {
                includeLayers = false;
            }
            return base.GetDisplayRect(ref offsetX, ref offsetY, scaleX, scaleY, includeLayers);
        }

        /// <summary>
        /// Image contexts render at the zoom-pan horizontal scale, the same one used for painting.
        /// </summary>
        public override float ImageContextScale
        {
            get
            {
                return ZoomPanScaleX;
            }
        }

        /// <summary>
        /// Outside LightBox with zoom-pan, the base scale is multiplied by outputWidth/slideWidth
        /// times slideWidth/playheadWidth, which reduces to outputWidth/playheadWidth. With a
        /// 720-wide output and a 360-wide playhead rectangle the factor is 2, so the framed half of
        /// the slide fills the output width.
        /// </summary>
        public float ZoomPanScaleX
        {
            get
            {
                if (ZoomPanViewMode == ZoomPanViewModes.LightBox || !SlideHasZoomPan)
                {
                    return base.ScaleX;
                }

                if (GetZoomPanSlide() != null)
                {
                    var slideSize = (Slide.Project as Story).Size;
                    var outputSize = (Slide.Project as Story).OutputSize;

                    var playheadRect = PlayheadZoomPanRect;
                    var ratioX = (float)slideSize.Width / (float)playheadRect.Width;
                    var ratioPlayheadX = (float)outputSize.Width / (float)slideSize.Width;
                    var scale1X = ratioPlayheadX * ratioX;
                    var scale2X = scale1X;
                    return (base.ScaleX * scale2X);
                }
                else
                {
                    return base.ScaleX;
                }

            }
        }

        /// <summary>
        /// Uses the same width-based factor as ZoomPanScaleX, so both axes are magnified equally.
        /// </summary>
        public float ZoomPanScaleY
        {
            get
            {
                if (ZoomPanViewMode == ZoomPanViewModes.LightBox || !SlideHasZoomPan)
                {
                    return base.ScaleY;
                }

                if (GetZoomPanSlide() != null)
                {
                    var slideSize = (Slide.Project as Story).Size;
                    var outputSize = (Slide.Project as Story).OutputSize;

                    var playheadRect = PlayheadZoomPanRect;
                    var ratioX = (float)slideSize.Width / (float)playheadRect.Width;
                    var ratioPlayheadX = (float)outputSize.Width / (float)slideSize.Width;
                    var scale1X = ratioPlayheadX * ratioX;
                    var scale2Y = scale1X;
                    return (base.ScaleY * scale2Y);
                }
                else
                {
                    return base.ScaleY;
                }

            }
        }

        /// <summary>
        /// Painting uses the zoom-pan scales on both axes.
        /// </summary>
        public override float PaintScaleX
        {
            get
            {
                return ZoomPanScaleX;
            }
        }

        public override float PaintScaleY
        {
            get
            {
                return ZoomPanScaleY;
            }
        }

        /// <summary>
        /// Outside LightBox with zoom-pan, the stage rectangle is scaled to the output size rather
        /// than the project size; a 1440-wide output for a 720-wide project doubles the base scale.
        /// </summary>
        protected override float StageRectangleScaleX
        {
            get
            {
                if (ZoomPanViewMode == ZoomPanViewModes.LightBox || !SlideHasZoomPan)
                {
                    return base.StageRectangleScaleX;
                }

                var projectwidth = Slide.Project.Size.Width;
                return ((Slide.Project as Story).OutputSize.Width) / ((float)projectwidth) * base.ScaleX;
            }
        }

        protected override float StageRectangleScaleY
        {
            get
            {
                if (ZoomPanViewMode == ZoomPanViewModes.LightBox || !SlideHasZoomPan)
                {
                    return base.StageRectangleScaleY;
                }

                var projectheight = Slide.Project.Size.Height;
                return ((Slide.Project as Story).OutputSize.Height) / ((float)projectheight) * base.ScaleY;
            }
        }

        /// <summary>
        /// Outside LightBox with zoom-pan, builds a scale by the zoom-pan factors followed by
        /// translations that Matrix.Translate prepends by default, so they act before scaling; that
        /// is why the scroll position is divided by the scale. When the stage is shown, a further
        /// shift puts the playhead rectangle's top-left at the stage rectangle's top-left.
        /// </summary>
        public override Matrix GetMatrix()
        {
            if (ZoomPanViewMode == ZoomPanViewModes.LightBox || !SlideHasZoomPan)
            {
                return base.GetMatrix();
            }
            if (GetZoomPanSlide() != null)
            {
                var playheadRect = PlayheadZoomPanRect;

                var scaleX = ZoomPanScaleX;
                var scaleY = ZoomPanScaleY;
                var m = new Matrix(scaleX, 0, 0, scaleY, 0, 0);
                m.Translate(AutoScrollPosition.X / scaleX, AutoScrollPosition.Y / scaleY);

                if (ShowStage)
                {
                    var stageRectangle = StageRectangle;
                    // With a scale of 2, a stage rectangle at left 100 and a playhead rectangle at
                    // left 200, x = 50 - 200 = -150, so slide x 200 lands at (200 - 150) * 2 = 100
                    // before scrolling.
                    var x = (stageRectangle.Left / scaleX - playheadRect.Left);
                    var y = (stageRectangle.Top / scaleY - playheadRect.Top);
                    m.Translate(x, y);
                }

                return m;
            }
            else
            {
                return base.GetMatrix();
            }
        }

        /// <summary>
        /// Outside LightBox with zoom-pan, the shadow surrounds the framed playhead rectangle.
        /// </summary>
        protected override RectangleF ShadowRectangle
        {
            get
            {
                if (ZoomPanViewMode == ZoomPanViewModes.LightBox || !SlideHasZoomPan)
                {
                    return base.ShadowRectangle;
                }

                return PlayheadZoomPanRect;
            }
        }

        /// <summary>
        /// In LightBox mode or without zoom-pan, the background paint state is set and the optional
        /// bitmap is passed through. Otherwise the graphics state is saved, drawing is clipped to
        /// the playhead rectangle, the background is drawn without the bitmap, and the state is
        /// restored so later paint steps are not clipped.
        /// </summary>
        protected override void DrawBackground(Graphics g, RectangleF stageRect, BitmapPrimitive ippBitmap = null)
        {
            if (ZoomPanViewMode == ZoomPanViewModes.LightBox || !SlideHasZoomPan)
            {
                SetPaintState(PaintState.Background, true);
                base.DrawBackground(g, stageRect, ippBitmap);
                return;
            }

            var gstate = g.Save();
            if (GetZoomPanSlide() != null)
            {
                var playheadRect = PlayheadZoomPanRect;
                g.SetClip(playheadRect, CombineMode.Replace);
            }

            base.DrawBackground(g, stageRect);
            g.Restore(gstate);
        }

        /// <summary>
        /// Zoom-pan slides take the zoom-pan path, which itself falls back to base painting outside
        /// the non-LightBox zoom-pan view.
        /// </summary>
        protected override void OnPaintRubberBand(PaintLayeredEventArgs e)
        {
            if (GetZoomPanSlide() != null)
            {
                OnPaintZoomPanRubberBand(e);
            }
            else
            {
                base.OnPaintRubberBand(e);
            }
        }

        /// <summary>
        /// Converts the selection rectangle from control pixels to stage units by removing the
        /// matrix offset and dividing by the zoom-pan scale, then fills it with translucent blue
        /// and outlines it.
        /// </summary>
        private void OnPaintZoomPanRubberBand(PaintLayeredEventArgs e)
        {
            if (ZoomPanViewMode == ZoomPanViewModes.LightBox || !SlideHasZoomPan)
            {
                base.OnPaintRubberBand(e);
                return;
            }

            // Build a stage rectangle based on the selection rectangle, but offset by the
            // matrix offsets
            RectangleF rect = SelectionRectangle;
            // An empty selection size draws nothing.
            if (!rect.Size.IsEmpty)
            {
                rect = rect.NormalizeRectangle();

                var g = e.Graphics;
                using (var m = GetMatrix())
                {
                    var stageRect = rect;
                    stageRect.Offset(-m.OffsetX, -m.OffsetY);

                    var scaleX = ZoomPanScaleX;
                    var scaleY = ZoomPanScaleY;

                    stageRect.X *= (1F / scaleX);
                    stageRect.Y *= (1F / scaleY);
                    stageRect.Width *= (1F / scaleX);
                    stageRect.Height *= (1F / scaleY);

                    // Draws only when the converted rectangle meets the clip rectangle of this
                    // paint pass.
                    if (stageRect.IntersectsWith(e.ClipRectangle))
                    {
                        using (Brush b = new SolidBrush(Color.FromArgb(60, 56, 109, 199)))
                        {
                            g.FillRectangle(b, stageRect);
                        }

                        // The pen width is 2 divided by ScaleX, so at a ScaleX of 0.5 it is 4
                        // units.
                        var borderWidth = 2f * (1F / ScaleX);
                        using (var pen = new Pen(Color.FromArgb(160, 56, 109, 199), borderWidth))
                        {
                            pen.Alignment = PenAlignment.Center;
                            pen.LineJoin = LineJoin.Round;
                            g.DrawRectangle(pen, stageRect.Left, stageRect.Top, stageRect.Width, stageRect.Height);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// In LightBox mode with zoom-pan, the grid is clipped to the playhead rectangle, and the
        /// saved graphics state is restored afterwards so the clip does not carry into later paint
        /// steps.
        /// </summary>
        protected override void OnPaintGrid(PaintLayeredEventArgs e)
        {
            var state = e.Graphics.Save();

            if (GetZoomPanSlide() != null && ZoomPanViewMode == ZoomPanViewModes.LightBox && SlideHasZoomPan)
            {
                var playheadRect = PlayheadZoomPanRect;
                e.Graphics.SetClip(playheadRect, CombineMode.Replace);
            }

            base.OnPaintGrid(e);
            e.Graphics.Restore(state);
        }

        /// <summary>
        /// Returns an empty rectangle without painting, so this stage draws no scroll bar of its
        /// own.
        /// </summary>
        protected override RectangleF PaintScrollBar(PaintLayeredEventArgs e)
        {
            return RectangleF.Empty;
        }

        bool dialRibbonSelected = false;

        /// <summary>
        /// Changing the flag repaints the stage; setting the same value does nothing.
        /// </summary>
        public bool DialRibbonSelected
        {
            get
            {
                return dialRibbonSelected;
            }
            set
            {
                if (dialRibbonSelected != value)
                {
                    dialRibbonSelected = value;
                    Invalidate();
                }
            }
        }
    }
}
