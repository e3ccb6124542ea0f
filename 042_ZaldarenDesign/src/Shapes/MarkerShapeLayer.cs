/*
 * Edits a round marker shape and the callout label attached to it, which can hold a title, a
 * description panel and media. GetDragEdge sorts each pointer position into marker, label, media
 * or scroll regions and remembers the label and media edge under it. OnMouseDown turns that result
 * into drag flags and a snapshot of the old bounds. Each move then rebuilds the label or media
 * geometry from that snapshot and the offset since the press, and OnMouseUp applies the final
 * point and commits one undo group. Painting is split three ways: OnPaintShape draws the callout
 * outline and the circle, OnPaintContent draws the pictogram, and OnPaintShapeLayer lays the
 * label's text, panel and media on top. AddVectorData emits the same circle and pictogram as
 * vector data for publishing.
 */
using Zaldaren.Attributes;
using Zaldaren.Bridgewater;
using Zaldaren.Bridgewater.Common;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Design.Drawing;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Shapes.Layout;
using Zaldaren.Design.UI;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Media;
using Zaldaren.Model;
using Zaldaren.Text;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Pictogram = Zaldaren.Enums.Pictogram;

namespace Zaldaren.Design.Shapes
{

    /// <summary>
    /// Holds the press point, the bounds snapshot and the active label and media edges between
    /// mouse events, so a drag is only meaningful between one OnMouseDown and the matching
    /// OnMouseUp.
    /// </summary>
    public sealed class MarkerShapeLayer : ShapeLayer
    {
        #region State

        /// <summary>
        /// Bit flags OR-ed into state. OnMouseDown sets the three dragging bits together and
        /// OnMouseUp clears them. STATE_LABELSELECTED outlives the drag and changes only through
        /// the IsLabelSelected setter.
        /// </summary>
        const int STATE_DRAGGINGLABEL = 1;
        const int STATE_DRAGGINGMEDIA = 2;
        const int STATE_DRAGGINGSCROLL = 4;
        const int STATE_LABELSELECTED = 8;
        int state;
        /// <summary>
        /// Undo group opened when a label or media drag starts. Every move adds the shape to it,
        /// and OnMouseUp commits it and sets it back to null, so null means no undoable drag is
        /// running.
        /// </summary>
        Zaldaren.Undo.IUndoGroup movinghistory;
        /// <summary>
        /// Label edge under the pointer, chosen by GetDragEdge while idle and left unchanged during
        /// a drag because GetDragEdge returns early then. None and Move both mean translate rather
        /// than resize.
        /// </summary>
        Zaldaren.Drawing.Imaging.DragEdge labeldragedge;
        /// <summary>
        /// Media edge under the pointer, set by the same GetDragEdge pass as labeldragedge. None
        /// and Move both translate the media box in SetMediaPosition.
        /// </summary>
        Zaldaren.Drawing.Imaging.DragEdge mediadragedge;

        bool GetMarkerState(int flag)
        {
            // True when any bit of flag is set in state; with the single-bit constants above this
            // is a plain flag test.
            return ((state & flag) != 0);
        }

        void SetMarkerState(int flag, bool value)
        {
            // Sets or clears only the bits in flag and leaves the others alone. For example, state
            // 9 with flag 8 cleared becomes 1.
            if (value)
                state |= flag;
            else
                state &= ~flag;
        }

        #endregion

        public MarkerShapeLayer(Zaldaren.Drawing.Imaging.Layers layers, IShape shape)
            : base(layers, shape)
        {
        }

        #region Public properties

        /// <summary>
        /// Null when the wrapped shape is not an IMarkerShape. Many members below use it without a
        /// null check.
        /// </summary>
        public IMarkerShape Marker
        {
            get
            {
                return this.Shape as IMarkerShape;
            }
        }

        /// <summary>
        /// Frame of the current draw location, which GetFrameLocation enlarges by 4 units on every
        /// side.
        /// </summary>
        internal RectangleF FrameBounds
        {
            get
            {
                return GetFrameLocation(this.DrawLocation);
            }
        }

        bool IsDraggingLabel
        {
            get
            {
                return GetMarkerState(STATE_DRAGGINGLABEL);
            }
        }

        bool IsDraggingMedia
        {
            get
            {
                return GetMarkerState(STATE_DRAGGINGMEDIA);
            }
        }

        bool IsDraggingScroll
        {
            get
            {
                return GetMarkerState(STATE_DRAGGINGSCROLL);
            }
        }

        /// <summary>
        /// Always reports a locked aspect ratio for the marker.
        /// </summary>
        public override bool LockAspectRatio
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Chooses the cursor for the marker's own regions. A panel scroll gets the hand cursor. A
        /// label edge other than Move gets the base cursor for that edge, then any media edge gets
        /// its base cursor, and anything else gets the move cursor. Edges outside these regions
        /// fall through to the base cursor.
        /// </summary>
        protected override Cursor GetDragCursor(DragEdge dragEdge, MouseEventArgs e)
        {
            if (this.IsDraggingLabel || dragEdge == DragEdge.Box || this.IsDraggingMedia || dragEdge == DragEdge.Content || dragEdge == DragEdge.Pan)
            {
                if (dragEdge == DragEdge.Pan)
                {
                    return Cursors.Hand;
                }

                // Move is skipped here because GetDragEdge stores Move as the label default, so a
                // plain label hit falls through to the media edge or the move cursor.
                if (this.labeldragedge != DragEdge.None && this.labeldragedge != DragEdge.Move)
                    return base.GetDragCursor(this.labeldragedge, e);

                if (this.mediadragedge != DragEdge.None)
                    return base.GetDragCursor(this.mediadragedge, e);

                return StandardCursors.Move;
            }

            return base.GetDragCursor(dragEdge, e);
        }

        /// <summary>
        /// Raises a selection change for the shape's layer, or with a null layer when shape is
        /// null. OnSelectionChanged treats a null layer as a cue to clear the marker's selected
        /// sub-shape.
        /// </summary>
        public void NotifySelectionChanged(IShape shape, ulong reason = 0)
        {
            if (shape == null)
                this.OnSelectionChanged(new LayerSelectionEventArgs(null, reason));
            else
                this.OnSelectionChanged(new LayerSelectionEventArgs(shape.Layer, reason));
        }

        /// <summary>
        /// Set when a label, media or scroll drag starts on this marker. It stays set after the
        /// drag ends, until a selection change with a reason other than SelectParent clears it.
        /// </summary>
        internal bool IsLabelSelected
        {
            get
            {
                return GetMarkerState(STATE_LABELSELECTED);
            }
            set
            {
                // Notifies only on a real change, using the SelectParent reason.
                // OnSelectionChanged does not reset the flag for that reason, so the setter and
                // the handler do not call each other forever.
                if (this.IsLabelSelected != value)
                {
                    SetMarkerState(STATE_LABELSELECTED, value);
                    NotifySelectionChanged(this.Shape, ShapeSelectionReason.SelectParent);
                }
            }
        }

        #endregion

        #region Mouse helpers

        /// <summary>
        /// Pointer position at the press; every move measures its offset from here.
        /// </summary>
        PointF startpt = PointF.Empty;
        /// <summary>
        /// Label or media bounds captured at the press. Each move recomputes from this snapshot, so
        /// offsets never pile up across move events.
        /// </summary>
        RectangleF oldbounds = RectangleF.Empty;

        /// <summary>
        /// Only a left-button press starts a drag. The region comes from DragEdge: Box means the
        /// label, Content means the media and Pan means the description panel.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            SetMarkerState(STATE_DRAGGINGLABEL, e.Button == MouseButtons.Left && this.DragEdge == DragEdge.Box);
            SetMarkerState(STATE_DRAGGINGMEDIA, e.Button == MouseButtons.Left && this.DragEdge == DragEdge.Content);
            SetMarkerState(STATE_DRAGGINGSCROLL, e.Button == MouseButtons.Left && this.DragEdge == DragEdge.Pan);
            // Any drag selects the label and a press elsewhere deselects it; each raises a
            // selection change only when the value actually flips.
            this.IsLabelSelected = IsDraggingLabel || IsDraggingMedia || IsDraggingScroll;

            // e.X and e.Y are integers, so the start point is always a whole pixel.
            this.startpt = new Point(e.X, e.Y);

            if (this.IsDraggingLabel)
            {
                // The undo group opens before any geometry changes, and the first move adds the
                // shape to it before rewriting the label.
                this.movinghistory = this.CreateMovingUndoGroup();
                this.oldbounds = this.Marker.LabelBounds;
                // Clearing the selected sub-shape makes OnPaintHandles show the label handles
                // rather than the media ones.
                this.Marker.SelectedShape = null;
            }
            else if (this.IsDraggingMedia)
            {
                this.movinghistory = this.CreateMovingUndoGroup();
                this.oldbounds = this.Marker.MediaBounds;
                // Selecting the media shape switches OnPaintHandles to the media handles, clipped
                // to the label.
                this.Marker.SelectedShape = this.Marker.MediaShape;
            }
            else
            {
                this.Marker.SelectedShape = null;
            }

            // The base handler runs after the flags and snapshot are in place.
            base.OnMouseDown(e);

            // Scroll presses go to the panel's layer after the base handler has run. Nothing is
            // forwarded when that layer is not a MarkerPanelLayer.
            if (this.IsDraggingScroll)
            {
                (this.Marker.Panel.Layer as MarkerPanelLayer)?.InvokeMouseDown(e);
            }
        }

        /// <summary>
        /// Names and commits the open undo group. It always clears the field, so a second call, or
        /// a call after a scroll drag, does nothing.
        /// </summary>
        private void CommitMovingHistory(string name)
        {
            if (this.movinghistory != null)
            {
                this.movinghistory.SetActionName(name);
                this.movinghistory.Commit();
            }
            this.movinghistory = null;
        }

        private void AddMovingHistory()
        {
            // Adds the shape to the open undo group on every move step. Outside a label or media
            // drag the group is null and nothing is recorded.
            this.movinghistory?.Add(this.Shape);
        }

        /// <summary>
        /// Rebuilds the label rectangle from oldbounds and the total pointer offset since the
        /// press. It writes back only the size, plus a new Position when the label is being moved
        /// rather than resized.
        /// </summary>
        private void SetLabelPosition(PointF p)
        {
            AddMovingHistory();

            var p1 = p;
            var rc = oldbounds;
            // p becomes the offset from the press point, while p1 keeps the absolute pointer
            // position for GetPositionFromBounds.
            p = new PointF(p.X - startpt.X, p.Y - startpt.Y);

            // On centered positions the offset along the centered axis is doubled. With TopCenter,
            // dragging the right edge 10 units widens the label by 20.
            if (this.Marker.Position == MarkerPosition.BottomCenter || this.Marker.Position == MarkerPosition.TopCenter)
            {
                p.X *= 2;
            }
            else if (this.Marker.Position == MarkerPosition.LeftMiddle || this.Marker.Position == MarkerPosition.RightMiddle)
            {
                p.Y *= 2;
            }

            // Resize cases shift only the grabbed edges, and FromLTRB keeps the opposite edge
            // fixed. Example: SizeL with rc (100,0,80,40) and p.X -20 gives Left 80 and width 100,
            // with Right still at 180.
            switch (this.labeldragedge)
            {
                case DragEdge.None:
                case DragEdge.Move:
                    rc = new RectangleF(rc.X + p.X, rc.Y + p.Y, rc.Width, rc.Height);
                    break;

                case DragEdge.SizeR:
                    rc = new RectangleF(rc.Left, rc.Top, rc.Width + p.X, rc.Height);
                    break;

                case DragEdge.SizeL:
                    rc = RectangleF.FromLTRB(rc.X + p.X, rc.Top, rc.Right, rc.Bottom);
                    break;

                case DragEdge.SizeT:
                    rc = RectangleF.FromLTRB(rc.X, rc.Y + p.Y, rc.Right, rc.Bottom);
                    break;

                case DragEdge.SizeB:
                    rc = new RectangleF(rc.Left, rc.Top, rc.Width, rc.Height + p.Y);
                    break;

                case DragEdge.SizeTL:
                    rc = RectangleF.FromLTRB(rc.X + p.X, rc.Y + p.Y, rc.Right, rc.Bottom);
                    break;

                case DragEdge.SizeTR:
                    rc = RectangleF.FromLTRB(rc.X, rc.Y + p.Y, rc.Right + p.X, rc.Bottom);
                    break;

                case DragEdge.SizeBL:
                    rc = RectangleF.FromLTRB(rc.X + p.X, rc.Y, rc.Right, rc.Bottom + p.Y);
                    break;

                case DragEdge.SizeBR:
                    rc = RectangleF.FromLTRB(rc.X, rc.Y, rc.Right + p.X, rc.Bottom + p.Y);
                    break;
            }

            // Clamps to the marker's minimum label size. Only width and height are raised; X and Y
            // stay where the edge math put them.
            var size = this.Marker.MinimumLabelSize;

            if (rc.Width < size.Width)
            {
                rc.Width = size.Width;
            }

            if (rc.Height < size.Height)
            {
                rc.Height = size.Height;
            }

            // SizeF.ToSize truncates, so 120.7 by 40.2 becomes 120 by 40. The rectangle's location
            // is not stored here.
            this.Marker.LabelSize = rc.Size.ToSize();

            // Only a move lets the marker pick a new Position from the pointer and rectangle; a
            // resize keeps the current side.
            if (this.labeldragedge == DragEdge.Move || this.labeldragedge == DragEdge.None)
            {
                var newValue = Marker.GetPositionFromBounds(p1, ref rc);
                Marker.Position = newValue;
            }
            Shape.MakeDirty(true, DirtyReason.NonVisual);
        }

        /// <summary>
        /// Uses the same edge math as SetLabelPosition, but without the centered doubling and with
        /// a fixed 4 by 4 minimum. It writes the whole rectangle, location included, to
        /// MediaBounds.
        /// </summary>
        private void SetMediaPosition(PointF p)
        {
            AddMovingHistory();

            var p1 = p;
            var rc = oldbounds;
            p = new PointF(p.X - startpt.X, p.Y - startpt.Y);

            switch (this.mediadragedge)
            {
                case DragEdge.None:
                case DragEdge.Move:
                    rc = new RectangleF(rc.X + p.X, rc.Y + p.Y, rc.Width, rc.Height);
                    break;

                case DragEdge.SizeR:
                    rc = new RectangleF(rc.Left, rc.Top, rc.Width + p.X, rc.Height);
                    break;

                case DragEdge.SizeL:
                    rc = RectangleF.FromLTRB(rc.X + p.X, rc.Top, rc.Right, rc.Bottom);
                    break;

                case DragEdge.SizeT:
                    rc = RectangleF.FromLTRB(rc.X, rc.Y + p.Y, rc.Right, rc.Bottom);
                    break;

                case DragEdge.SizeB:
                    rc = new RectangleF(rc.Left, rc.Top, rc.Width, rc.Height + p.Y);
                    break;

                case DragEdge.SizeTL:
                    rc = RectangleF.FromLTRB(rc.X + p.X, rc.Y + p.Y, rc.Right, rc.Bottom);
                    break;

                case DragEdge.SizeTR:
                    rc = RectangleF.FromLTRB(rc.X, rc.Y + p.Y, rc.Right + p.X, rc.Bottom);
                    break;

                case DragEdge.SizeBL:
                    rc = RectangleF.FromLTRB(rc.X + p.X, rc.Y, rc.Right, rc.Bottom + p.Y);
                    break;

                case DragEdge.SizeBR:
                    rc = RectangleF.FromLTRB(rc.X, rc.Y, rc.Right + p.X, rc.Bottom + p.Y);
                    break;
            }

            // A media box dragged down to width 1 is held at width 4, still anchored at its X.
            if (rc.Width < 4)
            {
                rc.Width = 4;
            }

            if (rc.Height < 4)
            {
                rc.Height = 4;
            }

            this.Marker.MediaBounds = rc;

            // A move also lets the marker derive MediaPosition from the pointer point and the new
            // rectangle.
            if (this.mediadragedge == DragEdge.Move || this.mediadragedge == DragEdge.None)
            {
                Marker.MediaPosition = Marker.GetMediaPositionFromBounds(p1, ref rc);
            }
            Shape.MakeDirty(true, DirtyReason.NonVisual);
        }

        /// <summary>
        /// At most one branch runs because the three flags come from distinct DragEdge values at
        /// the press; the base handler runs afterwards in every case.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (IsDraggingLabel)
            {
                SetLabelPosition(e.Location);
            }
            else if (IsDraggingMedia)
            {
                SetMediaPosition(e.Location);
            }
            else if (IsDraggingScroll)
            {
                (this.Marker.Panel.Layer as MarkerPanelLayer)?.InvokeMouseMove(e);
            }


            base.OnMouseMove(e);
        }

        /// <summary>
        /// Applies the release point as the last step, then commits the undo group named MoveMedia
        /// for a media drag and MoveMarker otherwise. The drag flags are cleared, but
        /// IsLabelSelected stays set.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            var action = Properties.Resources.MoveMarker;
            if (this.IsDraggingLabel)
            {
                SetLabelPosition(e.Location);
            }
            else if (this.IsDraggingMedia)
            {
                action = Properties.Resources.MoveMedia;
                SetMediaPosition(e.Location);
            }
            else if (IsDraggingScroll)
            {
                (this.Marker.Panel.Layer as MarkerPanelLayer)?.InvokeMouseUp(e);
            }

            // Committed before the flags are cleared; with no open group this only resets the
            // field.
            CommitMovingHistory(action);
            SetMarkerState(STATE_DRAGGINGLABEL, false);
            SetMarkerState(STATE_DRAGGINGMEDIA, false);
            SetMarkerState(STATE_DRAGGINGSCROLL, false);
            base.OnMouseUp(e);
        }

        #endregion

        #region Rendering (including hit-testing bounds/handles)

        /// <summary>
        /// Every marker gets center and frame handles, plus rotation only when it allows rotating.
        /// Because of the null check, a non-marker shape still gets the first two.
        /// </summary>
        protected override Zaldaren.Drawing.Imaging.Handles DefaultSizeHandles
        {
            get
            {
                Zaldaren.Drawing.Imaging.Handles h = Zaldaren.Drawing.Imaging.Handles.Center | Zaldaren.Drawing.Imaging.Handles.Frame;
                if (Marker != null && Marker.CanRotate)
                {
                    h |= Zaldaren.Drawing.Imaging.Handles.Rotation;
                }

                return h;
            }
        }

        /// <summary>
        /// The Frame bit added here widens drag hit testing to the frame area.
        /// </summary>
        protected override Zaldaren.Drawing.Imaging.Handles GetDragHandles()
        {
            // add our hittest bit to the default drag handles
            return base.GetDragHandles() | Zaldaren.Drawing.Imaging.Handles.Frame;
        }

        /// <summary>
        /// While idle, classifies the point and stores labeldragedge and mediadragedge for the next
        /// press. During a drag, or on a marker animation state, it returns the base result and
        /// leaves those fields untouched.
        /// </summary>
        protected override Zaldaren.Drawing.Imaging.DragEdge GetDragEdge(int x, int y)
        {
            var edge = base.GetDragEdge(x, y);
            if (edge == Zaldaren.Drawing.Imaging.DragEdge.Move)
            {
                // we triggered a move for a marker because the mouse is clicked on the marker icon
                edge = Zaldaren.Drawing.Imaging.DragEdge.Move;
            }

            if (IsDraggingLabel || IsDraggingMedia)
            {
                return edge;
            }

            // A context marker whose Slide is an IShapeState counts as an animation state, and its
            // label and media are not hit-tested.
            var isMarkerAnimation = (Shape as IMarkerShape).VisibleContextShape<IMarkerShape>()?.Slide is IShapeState;
            if (isMarkerAnimation)
            {
                return edge;
            }

            // Both edges are reset before testing, so a point outside the label leaves them None.
            this.labeldragedge = Zaldaren.Drawing.Imaging.DragEdge.None;
            this.mediadragedge = Zaldaren.Drawing.Imaging.DragEdge.None;

            // Label regions are tested only when the marker is top-most.
            if (this.Marker != null && this.Marker.TopMost)
            {
                RectangleF label = this.Marker.LabelBounds;
                // The 5-unit margin lets edge handles be grabbed from just outside the label; a
                // label at (0,0,100,50) accepts x of -4.
                label.Inflate(5, 5);

                if (label.Contains(x, y))
                {
                    edge = Zaldaren.Drawing.Imaging.DragEdge.Box;
                    // Removes the margin again so the handle tests below use the real label
                    // rectangle.
                    label.Inflate(-5, -5);

                    var titleBounds = Marker.TotalTitleBounds;
                    // Title and panel are shrunk by 3 units, so a point within 3 units of their
                    // border does not count as title or panel.
                    titleBounds.Inflate(-3, -3);
                    var panelBounds = Marker.PanelBounds;
                    panelBounds.Inflate(-3, -3);
                    if (titleBounds.Contains(x, y))
                    {
                        edge = Zaldaren.Drawing.Imaging.DragEdge.Move;
                    }
                    else if(panelBounds.Contains(x, y))
                    {
                        // The panel layer decides here: its Content answer becomes Pan so
                        // OnMouseDown starts a scroll, and any other answer becomes a plain label
                        // move.
                        edge = (this.Marker.Panel.Layer as MarkerPanelLayer).GetDragEdgeFromMarker(x, y);
                        if(edge == Zaldaren.Drawing.Imaging.DragEdge.Content)
                        {
                            edge = Zaldaren.Drawing.Imaging.DragEdge.Pan;
                        }
                        else
                        {
                            edge = Zaldaren.Drawing.Imaging.DragEdge.Move;
                        }
                    }
                    // Later tests override earlier ones: a media hit turns the edge into Content,
                    // and a label handle hit turns it back into Box.
                    RectangleF media = RectangleF.Empty;
                    if (this.Marker.HasMedia)
                    {
                        media = this.Marker.MediaBounds;
                        Zaldaren.Drawing.Imaging.Handles h = GetMediaHandles();
                        this.mediadragedge = GetDragEdge(x, y, media, h);
                        if (this.mediadragedge == Zaldaren.Drawing.Imaging.DragEdge.Move)
                        {
                            this.mediadragedge = Zaldaren.Drawing.Imaging.DragEdge.Move;
                        }

                        if (this.mediadragedge != Zaldaren.Drawing.Imaging.DragEdge.None)
                        {
                            edge = Zaldaren.Drawing.Imaging.DragEdge.Content;
                        }
                    }

                    Zaldaren.Drawing.Imaging.Handles h2 = this.GetLabelHandles();
                    // Tested last, so a label handle wins over media and title; a point on the
                    // top-left handle yields Box even inside the title.
                    this.labeldragedge = GetDragEdge(x, y, label, h2);
                    if (this.labeldragedge != Zaldaren.Drawing.Imaging.DragEdge.None)
                    {
                        edge = Zaldaren.Drawing.Imaging.DragEdge.Box;
                    }
                    // With both defaulted to Move, a press anywhere inside the label translates
                    // the label or its media instead of resizing it.
                    if (this.labeldragedge == Zaldaren.Drawing.Imaging.DragEdge.None)
                        this.labeldragedge = Zaldaren.Drawing.Imaging.DragEdge.Move;
                    if (this.mediadragedge == Zaldaren.Drawing.Imaging.DragEdge.None)
                        this.mediadragedge = Zaldaren.Drawing.Imaging.DragEdge.Move;
                }
                else if (this.PadRectangleWithHandles(new RectangleF(this.Marker.Location.BottomRight(), SizeF.Empty), 11, 0).Contains(x, y))
                {
                    edge = Zaldaren.Drawing.Imaging.DragEdge.SizeBR;
                }
            }

            return edge;
        }

        /// <summary>
        /// Grows the base box to take in the normalized title, panel and label rectangles. It then
        /// pads by 11 units scaled by zoom, so the pad is 22 at zoom factor 2.
        /// </summary>
        protected override RectangleF UnrotatedBoundingBox(float zoomScaleFactor)
        {
            RectangleF bounds = base.UnrotatedBoundingBox(zoomScaleFactor);
            RectangleF titleBounds = Zaldaren.Drawing.Imaging.ImagingHelper.NormalizeRectangle(this.Marker.TotalTitleBounds);
            RectangleF panelBounds = Zaldaren.Drawing.Imaging.ImagingHelper.NormalizeRectangle(this.Marker.PanelBounds);
            RectangleF labelBounds = Zaldaren.Drawing.Imaging.ImagingHelper.NormalizeRectangle(this.Marker.LabelBounds);
            RectangleF union = RectangleFExtensions.Union(RectangleFExtensions.Union(RectangleFExtensions.Union(bounds, titleBounds), panelBounds), labelBounds);
            union.Inflate(11f * zoomScaleFactor, 11f * zoomScaleFactor);
            return union;
        }

        /// <summary>
        /// Always reports that the marker supports inline editing.
        /// </summary>
        protected override bool CanInlineEdit
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Adds 4 units on every side, so a 40 by 40 frame at (10,10) becomes 48 by 48 at (6,6).
        /// </summary>
        protected override RectangleF GetFrameLocation(RectangleF bounds)
        {
            RectangleF r = base.GetFrameLocation(bounds);
            r.Inflate(4, 4);
            return r;
        }

        /// <summary>
        /// Label handles allowed for each Position; GetDragEdge uses this set for hit testing and
        /// OnPaintHandles uses it for drawing. LeftMiddle has no right-side handles, and LeftTop
        /// has only top, top-left and left. An unlisted position gets None, and then the label
        /// cannot be resized.
        /// </summary>
        private Handles GetLabelHandles()
        {
            switch (Marker.Position)
            {
                case MarkerPosition.LeftMiddle:
                    return Zaldaren.Drawing.Imaging.Handles.BottomLeft | Zaldaren.Drawing.Imaging.Handles.TopLeft | Zaldaren.Drawing.Imaging.Handles.SideT | Zaldaren.Drawing.Imaging.Handles.SideB | Zaldaren.Drawing.Imaging.Handles.SideL;
                case MarkerPosition.LeftTop:
                    return Zaldaren.Drawing.Imaging.Handles.SideT | Zaldaren.Drawing.Imaging.Handles.TopLeft | Zaldaren.Drawing.Imaging.Handles.SideL;
                case MarkerPosition.LeftBottom:
                    return Zaldaren.Drawing.Imaging.Handles.BottomLeft | Zaldaren.Drawing.Imaging.Handles.SideB | Zaldaren.Drawing.Imaging.Handles.SideL;
                case MarkerPosition.TopLeft:
                    return Zaldaren.Drawing.Imaging.Handles.TopLeft | Zaldaren.Drawing.Imaging.Handles.SideT | Zaldaren.Drawing.Imaging.Handles.SideL;
                case MarkerPosition.TopCenter:
                    return Zaldaren.Drawing.Imaging.Handles.TopLeft | Zaldaren.Drawing.Imaging.Handles.CornerTR | Zaldaren.Drawing.Imaging.Handles.SideT | Zaldaren.Drawing.Imaging.Handles.SideL | Zaldaren.Drawing.Imaging.Handles.SideR;
                case MarkerPosition.TopRight:
                    return Zaldaren.Drawing.Imaging.Handles.CornerTR | Zaldaren.Drawing.Imaging.Handles.SideT | Zaldaren.Drawing.Imaging.Handles.SideR;
                case MarkerPosition.RightTop:
                    return Zaldaren.Drawing.Imaging.Handles.SideT | Zaldaren.Drawing.Imaging.Handles.CornerTR | Zaldaren.Drawing.Imaging.Handles.SideR;
                case MarkerPosition.RightMiddle:
                    return Zaldaren.Drawing.Imaging.Handles.BottomRight | Zaldaren.Drawing.Imaging.Handles.CornerTR | Zaldaren.Drawing.Imaging.Handles.SideT | Zaldaren.Drawing.Imaging.Handles.SideB | Zaldaren.Drawing.Imaging.Handles.SideR;
                case MarkerPosition.RightBottom:
                    return Zaldaren.Drawing.Imaging.Handles.SideB | Zaldaren.Drawing.Imaging.Handles.BottomRight | Zaldaren.Drawing.Imaging.Handles.SideR;
                case MarkerPosition.BottomRight:
                    return Zaldaren.Drawing.Imaging.Handles.BottomRight | Zaldaren.Drawing.Imaging.Handles.SideB | Zaldaren.Drawing.Imaging.Handles.SideR;
                case MarkerPosition.BottomCenter:
                    return Zaldaren.Drawing.Imaging.Handles.BottomLeft | Zaldaren.Drawing.Imaging.Handles.BottomRight | Zaldaren.Drawing.Imaging.Handles.SideB | Zaldaren.Drawing.Imaging.Handles.SideL | Zaldaren.Drawing.Imaging.Handles.SideR;
                case MarkerPosition.BottomLeft:
                    return Zaldaren.Drawing.Imaging.Handles.SideL | Zaldaren.Drawing.Imaging.Handles.BottomLeft | Zaldaren.Drawing.Imaging.Handles.SideB;
                default:
                    return Zaldaren.Drawing.Imaging.Handles.None;
            }
        }

        /// <summary>
        /// Media handles: one side or corner for each MediaPosition, plus Frame. LeftTop allows
        /// only the bottom-right corner, and an unlisted position gets Frame alone.
        /// </summary>
        private Handles GetMediaHandles()
        {
            switch (Marker.MediaPosition)
            {
                case MarkerPosition.LeftMiddle:
                    return Zaldaren.Drawing.Imaging.Handles.SideR | Zaldaren.Drawing.Imaging.Handles.Frame;
                case MarkerPosition.LeftTop:
                    return Zaldaren.Drawing.Imaging.Handles.BottomRight | Zaldaren.Drawing.Imaging.Handles.Frame;
                case MarkerPosition.LeftBottom:
                    return Zaldaren.Drawing.Imaging.Handles.CornerTR | Zaldaren.Drawing.Imaging.Handles.Frame;
                case MarkerPosition.TopLeft:
                    return Zaldaren.Drawing.Imaging.Handles.BottomRight | Zaldaren.Drawing.Imaging.Handles.Frame;
                case MarkerPosition.TopCenter:
                    return Zaldaren.Drawing.Imaging.Handles.SideB | Zaldaren.Drawing.Imaging.Handles.Frame;
                case MarkerPosition.TopRight:
                    return Zaldaren.Drawing.Imaging.Handles.BottomLeft | Zaldaren.Drawing.Imaging.Handles.Frame;
                case MarkerPosition.RightTop:
                    return Zaldaren.Drawing.Imaging.Handles.BottomLeft | Zaldaren.Drawing.Imaging.Handles.Frame;
                case MarkerPosition.RightMiddle:
                    return Zaldaren.Drawing.Imaging.Handles.SideL | Zaldaren.Drawing.Imaging.Handles.Frame;
                case MarkerPosition.RightBottom:
                    return Zaldaren.Drawing.Imaging.Handles.TopLeft | Zaldaren.Drawing.Imaging.Handles.Frame;
                case MarkerPosition.BottomRight:
                    return Zaldaren.Drawing.Imaging.Handles.TopLeft | Zaldaren.Drawing.Imaging.Handles.Frame;
                case MarkerPosition.BottomCenter:
                    return Zaldaren.Drawing.Imaging.Handles.SideT | Zaldaren.Drawing.Imaging.Handles.Frame;
                case MarkerPosition.BottomLeft:
                    return Zaldaren.Drawing.Imaging.Handles.CornerTR | Zaldaren.Drawing.Imaging.Handles.Frame;
                default:
                    return Zaldaren.Drawing.Imaging.Handles.Frame;
            }
        }

        /// <summary>
        /// True only when this layer is painted as selected, exactly one layer is selected in
        /// total, and the context marker is not an animation state.
        /// </summary>
        bool ShowLabel(PaintLayerEventArgs e)
        {
            int selectedLayerCount = 0;
            var marker = this.Marker;
            // The count is read only for a selected paint, so an unselected layer keeps 0 and the
            // method returns false.
            if (e.Contains(PaintState.Selected) || this.Selected)
            {
                selectedLayerCount = this.Layers.SelectedLayers.Count;
            }

            if (selectedLayerCount == 1)
            {
                IMarkerShape context = marker.VisibleContextShape<IMarkerShape>();
                // An animation state forces the count to 0, which hides label handles, label
                // painting and skipped shadows for it.
                var isMarkerAnimation = context?.Slide is IShapeState;
                if (isMarkerAnimation)
                {
                    selectedLayerCount = 0;
                }
            }
            return selectedLayerCount == 1;
        }

        /// <summary>
        /// Draws the base handles and the marker's resize handle. When ShowLabel holds, it also
        /// draws either the label handles or the media handles clipped to the label.
        /// </summary>
        protected override void OnPaintHandles(PaintLayerEventArgs e, RectangleF bounds, Matrix m)
        {
            base.OnPaintHandles(e, bounds, m);

            // The geometry comes from the visible context marker, which can be a different shape
            // from this layer's own.
            var marker = this.Marker.VisibleContextShape() as IMarkerShape;

            var isLabelDisplayHandle = ShowLabel(e);

            // show the handle even when not selected so that users can know to add label
            this.DrawHandle(e.Graphics, this.TransformRect(m, marker.Location).BottomRight(), Zaldaren.Drawing.Imaging.Handles.Resize);

            if (isLabelDisplayHandle)
            {
                Graphics g = e.Graphics;
                RectangleF labelBounds = marker.LabelBounds;

                labelBounds = this.TransformRect(m, labelBounds);
                Zaldaren.Drawing.Imaging.Handles h = GetLabelHandles();
                // When no sub-shape is selected the label handles are shown. Once OnMouseDown has
                // selected the media shape, the label handles are hidden and the media ones drawn.
                if (marker.SelectedShape == null)
                {
                    PaintHandles(g, labelBounds, h);
                }

                if (marker.HasMedia && marker.SelectedShape != null)
                {
                    var state = g.Save();
                    try
                    {
                        // Clipping to the label hides any media handle that falls outside it, and
                        // the saved graphics state undoes the clip even if painting throws.
                        g.SetClip(labelBounds, CombineMode.Intersect);
                        labelBounds = marker.MediaBounds;
                        labelBounds = this.TransformRect(m, labelBounds);
                        h = GetMediaHandles();
                        PaintHandles(g, labelBounds, h);
                    }
                    finally
                    {
                        g.Restore(state);
                    }
                }
            }
        }

        /// <summary>
        /// Draws each requested handle on a corner or edge midpoint of r, passing the corners or
        /// sides mask as the handle kind. For r of (10,20,100,40), SideL lands at (10,40) and SideB
        /// at (60,60).
        /// </summary>
        private void PaintHandles(Graphics g, RectangleF r, Zaldaren.Drawing.Imaging.Handles h)
        {
            var corners = Zaldaren.Drawing.Imaging.Handles.TopLeft | Zaldaren.Drawing.Imaging.Handles.CornerTR | Zaldaren.Drawing.Imaging.Handles.BottomLeft | Zaldaren.Drawing.Imaging.Handles.BottomRight;
            var sides = Zaldaren.Drawing.Imaging.Handles.SideL | Zaldaren.Drawing.Imaging.Handles.SideR | Zaldaren.Drawing.Imaging.Handles.SideT | Zaldaren.Drawing.Imaging.Handles.SideB;

            if ((h & Zaldaren.Drawing.Imaging.Handles.TopLeft) != 0)
            {
                this.DrawHandle(g, new PointF(r.Left, r.Top), corners);
            }

            if ((h & Zaldaren.Drawing.Imaging.Handles.CornerTR) != 0)
            {
                this.DrawHandle(g, new PointF(r.Right, r.Top), corners);
            }

            if ((h & Zaldaren.Drawing.Imaging.Handles.BottomLeft) != 0)
            {
                this.DrawHandle(g, new PointF(r.Left, r.Bottom), corners);
            }

            if ((h & Zaldaren.Drawing.Imaging.Handles.BottomRight) != 0)
            {
                this.DrawHandle(g, new PointF(r.Right, r.Bottom), corners);
            }

            if ((h & Zaldaren.Drawing.Imaging.Handles.SideL) != 0)
            {
                this.DrawHandle(g, new PointF(r.Left, r.Top + r.Height / 2f), sides);
            }

            if ((h & Zaldaren.Drawing.Imaging.Handles.SideR) != 0)
            {
                this.DrawHandle(g, new PointF(r.Right, r.Top + r.Height / 2f), sides);
            }

            if ((h & Zaldaren.Drawing.Imaging.Handles.SideT) != 0)
            {
                this.DrawHandle(g, new PointF(r.Left + r.Width / 2f, r.Top), sides);
            }

            if ((h & Zaldaren.Drawing.Imaging.Handles.SideB) != 0)
            {
                this.DrawHandle(g, new PointF(r.Left + r.Width / 2f, r.Bottom), sides);
            }
        }

        /// <summary>
        /// The selection frame is a dashed ellipse on the normalized bounds, drawn with a 1-unit
        /// pen using 8 on and 3 off.
        /// </summary>
        protected override void PaintFrame(Graphics g, RectangleF bounds, Color frameColor, Zaldaren.Drawing.Imaging.PaintState paintState)
        {
            bounds = Zaldaren.Drawing.Imaging.ImagingHelper.NormalizeRectangle(bounds);

            using (Pen frame = new Pen(frameColor))
            {
                frame.DashStyle = DashStyle.Custom;
                frame.DashPattern = new float[] { 8, 3 };
                g.DrawEllipse(frame, bounds.Left, bounds.Top, bounds.Width, bounds.Height);
            }
        }

        /// <summary>
        /// A null layer clears the marker's selected sub-shape. Any reason other than SelectParent,
        /// the reason the IsLabelSelected setter raises, drops label selection, so the setter's own
        /// notification ends the chain.
        /// </summary>
        protected override void OnSelectionChanged(Zaldaren.Drawing.Imaging.LayerSelectionEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (e.Layer == null)
            {
                Marker.SelectedShape = null;
            }
            if (e.Reason != ShapeSelectionReason.SelectParent)
            {
                this.IsLabelSelected = false;
            }
        }

        /// <summary>
        /// Adds the label rectangle to the clip list so repaints also cover the label area.
        /// </summary>
        protected override List<RectangleF> GetClipRects(IScrollableControl panel, bool unscaled)
        {
            var list = base.GetClipRects(panel, unscaled);
            var m = this.Shape as IMarkerShape;
            if (m != null)
            {
                list.Add(m.LabelBounds);
            }
            return list;
        }

        /// <summary>
        /// Inside the lock scope from GdiSafeLock.Enter, lays the label's text, panel and media
        /// over the finished layer. This happens only for the focused context marker, outside
        /// adorner passes, and while no shape state is current.
        /// </summary>
        protected override void OnPaintShapeLayer(Zaldaren.Drawing.Imaging.PaintLayerEventArgs e)
        {
            using (GdiSafeLock.Enter())
            {
                base.OnPaintShapeLayer(e);

                var marker = this.Marker;

                // we need to paint the label/media layer
                bool isMarkerAdorner = e.Contains(PaintState.Parent) || e.Contains(PaintState.ContextMenu);
                if (!isMarkerAdorner && ProjectProvider.CurrentShapeState == null)
                {
                    // now check if our parent is the currently selected shape (IShape.IsContextShape)
                    // if so ... paint it. The reason we check the parent is so that we don't go painting
                    // every marker on the scene just the selected one.
                    var contextlayer = marker.VisibleContextShape<IMarkerShape>();
                    if (contextlayer != null)
                    {
                        // When the context marker belongs to a shape state, the label is painted
                        // for that state's owning shape instead.
                        IShapeState layeracontextlayer = contextlayer.Slide as IShapeState;
                        if (layeracontextlayer != null)
                        {
                            contextlayer = layeracontextlayer.Shape as IMarkerShape;
                        }

                        if (contextlayer != null)
                        {
                            // Passing true paints only the content; OnPaintShape draws the callout
                            // outline with false.
                            if (contextlayer.Layer.IsFocused && (contextlayer.Layer as MarkerShapeLayer).ShowLabel(e))
                            {
                                (contextlayer.Layer as MarkerShapeLayer).OnPaintLabel(e, true);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Publishes the marker as vector data: an ellipse over e.Bounds, filled and stroked unless
        /// the animation is SplashScreen, followed by its pictogram.
        /// </summary>
        protected override void AddVectorData(bwSlideBase slide, VectorDataArgs e)
        {
            IMarkerShape m = this.Shape as IMarkerShape;
            var a = this.Shape.GetAppearanceFromPaintState(e.PaintState);

            if (e.MetafileState != null)
            {
                // For metafile output of a state shape with an adornment, the adornment's marker
                // supplies the animation and pictogram settings.
                if (m.IsStateShape && e.Adornment != ShapeStateAdornment.None)
                {
                    m = (m.Slide as IShapeState).Shape.GetShapeFromAdornment(e.Adornment) as IMarkerShape;
                }
            }

            bwVectorShape v = e.StageObject as bwVectorShape;

            // Fill and line style start for every animation value except SplashScreen; the ellipse
            // is emitted in both cases.
            var isMarkerAnimation = m.MarkerAnimation != MarkerAnimation.SplashScreen;
            if (isMarkerAnimation)
            {
                e.VectorData.StartFill();
                e.VectorData.SetLineStyle();
            }

            e.VectorData.DrawEllipse(e.Bounds);

            IMarkerShape iconShape = m;
            // A marker passed in UserData replaces only the source of the icon color.
            if (e.UserData is IMarkerShape)
            {
                iconShape = (IMarkerShape)e.UserData;
            }

            // The icon color is resolved against the stage object's drawing theme.
            var color = iconShape.IconColor.ToColor(((bwDisplayObject)e.StageObject).DrawingTheme);

            var rc = Zaldaren.Drawing.Imaging.ImagingHelper.NormalizeRectangle(e.Bounds);

            // Number pictograms go through PublishNumber with key and link data. Other pictograms
            // are published as images under PictogramLock, the same lock OnPaintContent holds
            // while reading PictogramImage.
            if (m.Pictogram != Pictogram.None)
            {
                var pic = PictogramAttribute.GetPictogram(m.Pictogram);
                if (pic != null && pic.Group == PictogramGroup.Numbers)
                {
                    PictogramPublisher.PublishNumber(e.Service, m.Pictogram, v, e.VectorData, m.UniqueKey, e.LinkId, rc, color, this.Marker.MarkerScale);
                }
                else
                {
                    lock (m.PictogramLock)
                    {
                        PictogramPublisher.PublishImage(m.Pictogram, pic, e.VectorData, rc, color, this.Marker.MarkerScale);
                    }
                }
            }
        }

        /// <summary>
        /// Draws the pictogram centered in the marker after the base fill. It is a 16-unit square
        /// at MarkerScale 100, or 24 at 150, so on a 40-wide marker at scale 150 it starts 8 units
        /// in.
        /// </summary>
        protected override void OnPaintContent(Zaldaren.Drawing.Imaging.PaintLayerEventArgs e)
        {
            base.OnPaintContent(e);

            var m = this.Shape as IMarkerShape;

            // base class draws the color it's the markeri shapes we need to add the pictogram
            if (m != null)
            {
                if (m.Pictogram != Pictogram.None)
                {
                    var rc = Zaldaren.Drawing.Imaging.ImagingHelper.NormalizeRectangle(e.Bounds);
                    var scale = 16 * this.Marker.MarkerScale / 100f;
                    RectangleF picrect = new RectangleF(rc.Left + 12, rc.Top + (rc.Height - scale) / 2f, scale, scale);
                    picrect.X = rc.Left + (rc.Width - scale) / 2f;

                    var color = m.CreateTextThemeDrawingEventArgs(e.DrawingTheme);
                    var shadowRect = picrect;
                    shadowRect.Offset(2, 2);

                    var c = m.IconColor.ToColor(color);
                    var dr = c;
                    var pic = this.Marker.Pictogram;
                    var pictogram = PictogramAttribute.GetPictogram(pic);
                    if (pictogram != null && pictogram.Group == PictogramGroup.Numbers)
                    {
                        // Icon colors with brightness above 0.5 get a black shadow at alpha 50,
                        // offset 2 units right and down and drawn first so the icon sits on top.
                        if (dr.GetBrightness() > .5f)
                        {
                            Pictograms.DrawPictogram(e.Graphics, shadowRect, pic, Color.FromArgb(50, 0, 0, 0), this.Marker.MarkerScale);
                        }

                        Pictograms.DrawPictogram(e.Graphics, picrect, pic, dr, this.Marker.MarkerScale);
                    }
                    else
                    {
                        // The cached image is read and drawn under PictogramLock; when it is null
                        // nothing is drawn.
                        lock (m.PictogramLock)
                        {
                            var image = m.PictogramImage;
                            if (image != null)
                            {
                                if (dr.GetBrightness() > .5f)
                                {
                                    Pictograms.DrawPictogram(e.Graphics, shadowRect, pic, Color.FromArgb(50, 0, 0, 0), image);
                                }

                                Pictograms.DrawPictogram(e.Graphics, picrect, pic, dr, image);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds the marker's ellipse, built from normalized bounds, to the caller's path.
        /// </summary>
        public void AddToPath(GraphicsPath path, RectangleF bounds)
        {
            var rect = Zaldaren.Drawing.Imaging.ImagingHelper.NormalizeRectangle(bounds);
            path.AddEllipse(rect);
        }

        /// <summary>
        /// Draws the callout outline for the focused context marker first, unless it is an
        /// animation state. It then draws the marker circle through the appearance, adding mask and
        /// line draw states from the paint state.
        /// </summary>
        protected override void OnPaintShape(Zaldaren.Drawing.Imaging.PaintLayerEventArgs e)
        {
            var marker = this.Marker;

            // we need to paint the label/media layer
            bool isMarkerAdorner = e.Contains(PaintState.Parent) || e.Contains(PaintState.ContextMenu);
            if (!isMarkerAdorner)
            {
                // now check if our parent is the currently selected shape (IShape.IsContextShape)
                // if so ... paint it. The reason we check the parent is so that we don't go painting
                // every marker on the scene just the selected one.
                var contextLayer = marker.VisibleContextShape<IMarkerShape>();
                var isMarkerAnimation = contextLayer?.Slide is IShapeState;
                if (contextLayer != null && !isMarkerAnimation && contextLayer.Layer.IsFocused)
                {
                    if ((contextLayer.Layer as MarkerShapeLayer).ShowLabel(e))
                    {
                        (contextLayer.Layer as MarkerShapeLayer).OnPaintLabel(e, false);
                    }
                }
            }

            // we need to draw circle, but font and pictogram will be drawn as overlay
            var bounds = this.Shape.GetBoundsFromPaintState(e.PaintState, e.Bounds);

            bounds = ImagingHelper.NormalizeRectangle(bounds);

            var drawState = this.GetAppearanceDrawState();
            if (e.Contains(PaintState.Appearance))
            {
                drawState |= AppearanceDrawState.Mask;
            }
            if (e.Contains(PaintState.Line))
            {
                drawState |= AppearanceDrawState.Line;
            }

            var appearance = this.Shape.GetAppearanceFromPaintState(e.PaintState);

            // A MetafileState in e.Tag supplies the appearance for this paint.
            var ms = e.Tag as MetafileState;
            if (ms != null)
            {
                appearance = ms.Appearance;
            }

            using (GraphicsPath gp = new GraphicsPath())
            {
                gp.AddEllipse(bounds);
                appearance.Paint(e, e.Graphics, bounds, gp, e.Angle, drawState, e.Transform);
            }
        }


        /// <summary>
        /// Builds a closed callout path on r. It has a 15-unit pointer on the side given by
        /// position, and arcs of the given radius at the corners. Corner positions leave out the
        /// arc at the pointer's corner, so the pointer meets a square corner.
        /// </summary>
        public static void Render(GraphicsPath path, RectangleF r, MarkerPosition position, PointF v, float radius)
        {
            r = Zaldaren.Drawing.Imaging.ImagingHelper.NormalizeRectangle(r);

            float diameter1 = radius * 2;
            float diameter2 = radius * 2;
            float left1 = r.Left;
            // With radius 5, r.Left 0 and Width 100, the diameter is 10 and left2 is 89; once the
            // width is trimmed to 99, the right-hand arcs end exactly at r.Right.
            float left2 = r.Left + (r.Width - (diameter1 + 1));
            float top1 = r.Top;
            float top2 = r.Top + (r.Height - (diameter2 + 1));

            // Trimming width and height by 1 keeps the pointer lines on the same right and bottom
            // lines as the arcs.
            r.Width -= 1;
            r.Height -= 1;

            switch (position)
            {
                case MarkerPosition.TopLeft:
                    // TopLeft: the pointer runs from 15 below the bottom-right corner back to the
                    // bottom edge, and the arcs follow clockwise from the bottom-left.
                    path.AddLine(r.Right, r.Bottom + 15, r.Right - 15, r.Bottom);
                    path.AddArc(left1, top2, diameter1, diameter2, 90, 90); // Bottom Left
                    path.AddArc(left1, top1, diameter1, diameter2, 180, 90); // Top Left
                    path.AddArc(left2, top1, diameter1, diameter2, 270, 90); // Top Right
                    break;

                case MarkerPosition.TopCenter:
                    // Center positions use a three-point tip in the middle of the edge. With Width
                    // 99 and Left 0 the base runs from 57 to 42 and the tip sits at 49.5, 15 units
                    // beyond the bottom.
                    path.AddLines(new PointF[] {
                        new PointF(r.Right - (r.Width - 15)/ 2, r.Bottom),
                        new PointF(r.Left + r.Width / 2, r.Bottom + 15),
                        new PointF(r.Left + (r.Width - 15)/ 2, r.Bottom)
                    });
                    path.AddArc(left1, top2, diameter1, diameter2, 90, 90); // Bottom Left
                    path.AddArc(left1, top1, diameter1, diameter2, 180, 90); // Top Left
                    path.AddArc(left2, top1, diameter1, diameter2, 270, 90); // Top Right
                    path.AddArc(left2, top2, diameter1, diameter2, 360, 90); // Bottom Right
                    break;

                case MarkerPosition.TopRight:
                    path.AddLine(r.Left + 15, r.Bottom, r.Left, r.Bottom + 15);
                    path.AddArc(left1, top1, diameter1, diameter2, 180, 90); // Top Left
                    path.AddArc(left2, top1, diameter1, diameter2, 270, 90); // Top Right
                    path.AddArc(left2, top2, diameter1, diameter2, 360, 90); // Bottom Right
                    break;

                case MarkerPosition.BottomLeft:
                    path.AddLine(r.Right - 15, r.Top, r.Right, r.Top - 15);
                    path.AddArc(left2, top2, diameter1, diameter2, 360, 90); // Bottom Right
                    path.AddArc(left1, top2, diameter1, diameter2, 90, 90); // Bottom Left
                    path.AddArc(left1, top1, diameter1, diameter2, 180, 90); // Top Left
                    break;

                case MarkerPosition.BottomCenter:
                    path.AddLines(new PointF[]{ new PointF(r.Left + (r.Width - 15) / 2, r.Top),
                        new PointF(r.Left + r.Width /2, r.Top - 15),
                        new PointF(r.Right - (r.Width - 15) / 2, r.Top)});
                    path.AddArc(left2, top1, diameter1, diameter2, 270, 90); // Top Right
                    path.AddArc(left2, top2, diameter1, diameter2, 360, 90); // Bottom Right
                    path.AddArc(left1, top2, diameter1, diameter2, 90, 90); // Bottom Left
                    path.AddArc(left1, top1, diameter1, diameter2, 180, 90); // Top Left
                    break;

                case MarkerPosition.BottomRight:
                    path.AddLine(r.Left, r.Top - 15, r.Left + 15, r.Top);
                    path.AddArc(left2, top1, diameter1, diameter2, 270, 90); // Top Right
                    path.AddArc(left2, top2, diameter1, diameter2, 360, 90); // Bottom Right
                    path.AddArc(left1, top2, diameter1, diameter2, 90, 90); // Bottom Left
                    break;

                case MarkerPosition.LeftTop:
                    path.AddLine(r.Right, r.Bottom - 15, r.Right + 15, r.Bottom);
                    path.AddArc(left1, top2, diameter1, diameter2, 90, 90); // Bottom Left
                    path.AddArc(left1, top1, diameter1, diameter2, 180, 90); // Top Left
                    path.AddArc(left2, top1, diameter1, diameter2, 270, 90); // Top Right
                    break;

                case MarkerPosition.LeftMiddle:
                    // LeftMiddle: the tip points right, 15 units beyond the right edge at
                    // mid-height, with a base 15 units tall.
                    path.AddLines(new PointF[] {
                        new PointF( r.Right,  r.Top + (r.Height - 15) / 2),
                        new PointF(r.Right + 15, r.Top + r.Height / 2),
                        new PointF(r.Right, r.Bottom - (r.Height - 15) / 2)
                    });
                    path.AddArc(left2, top2, diameter1, diameter2, 360, 90); // Bottom Right
                    path.AddArc(left1, top2, diameter1, diameter2, 90, 90); // Bottom Left
                    path.AddArc(left1, top1, diameter1, diameter2, 180, 90); // Top Left
                    path.AddArc(left2, top1, diameter1, diameter2, 270, 90); // Top Right
                    break;

                case MarkerPosition.LeftBottom:
                    path.AddLine(r.Right + 15, r.Top, r.Right, r.Top + 15);
                    path.AddArc(left2, top2, diameter1, diameter2, 360, 90); // Bottom Right
                    path.AddArc(left1, top2, diameter1, diameter2, 90, 90); // Bottom Left
                    path.AddArc(left1, top1, diameter1, diameter2, 180, 90); // Top Left
                    break;

                case MarkerPosition.RightTop:
                    path.AddLine(r.Left - 15, r.Bottom, r.Left, r.Bottom - 15);
                    path.AddArc(left1, top1, diameter1, diameter2, 180, 90); // Top Left
                    path.AddArc(left2, top1, diameter1, diameter2, 270, 90); // Top Right
                    path.AddArc(left2, top2, diameter1, diameter2, 360, 90); // Bottom Right
                    break;

                case MarkerPosition.RightMiddle:
                    path.AddLines(new PointF[]{
                        new PointF(r.Left,  r.Bottom - (r.Height - 15) / 2),
                        new PointF(r.Left - 15, r.Top + r.Height / 2),
                        new PointF(r.Left, r.Top + (r.Height - 15) / 2)
                    });
                    path.AddArc(left1, top1, diameter1, diameter2, 180, 90); // Top Left
                    path.AddArc(left2, top1, diameter1, diameter2, 270, 90); // Top Right
                    path.AddArc(left2, top2, diameter1, diameter2, 360, 90); // Bottom Right
                    path.AddArc(left1, top2, diameter1, diameter2, 90, 90); // Bottom Left
                    break;

                case MarkerPosition.RightBottom:
                    path.AddLine(r.Left, r.Top + 15, r.Left - 15, r.Top);
                    path.AddArc(left2, top1, diameter1, diameter2, 270, 90); // Top Right
                    path.AddArc(left2, top2, diameter1, diameter2, 360, 90); // Bottom Right
                    path.AddArc(left1, top2, diameter1, diameter2, 90, 90); // Bottom Left
                    break;

            }

            // CloseAllFigures joins the last arc back to the start of the pointer.
            path.CloseAllFigures();
        }

        #endregion

        #region Paint label only

        /// <summary>
        /// With textOnly false, fills the callout shape from Render using the content appearance.
        /// With true, paints the title, description panel and media clipped to the label, with
        /// prompt text where the title or description is empty.
        /// </summary>
        private void OnPaintLabel(PaintLayerEventArgs e, bool textOnly)
        {
            Graphics g = e.Graphics;

            IMarkerShape marker = this.Marker;
            e.Offset = new PointF(0f, 0f);
            var appearance = marker.ContentAppearance;

            RectangleF bounds = marker.LabelBounds;
            RectangleF shape = this.GetFrameLocation(e.Bounds);
            PointF midFrame = new PointF(shape.Left + shape.Width / 2f, shape.Top + shape.Height / 2f);
            MarkerPosition pos = marker.Position;
            if (!textOnly)
            {
                using (var gp = new GraphicsPath())
                {
                    // Radius 5 rounds the corners, and the callout fits the label rectangle, not
                    // the marker.
                    MarkerShapeLayer.Render(gp, bounds, pos, midFrame, 5f);
                    appearance.Paint(e, g, bounds, gp, null);
                }
            }
            else
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                GraphicsState state = g.Save();
                try
                {
                    g.SetClip(bounds, CombineMode.Replace);
                    // The Label paint state is on for every child paint below and is cleared in
                    // finally, even on failure.
                    e.SetPaintState(PaintState.Label, true);

                    if (!marker.TitleBox.HideText)
                    {
                        GraphicsState ts = g.Save();
                        try
                        {
                            // Empty title text shows the ClickToAddTitle prompt, vertically
                            // centered and clipped to TitleBounds, at alpha 128 of the
                            // light-scheme fore color.
                            if (string.IsNullOrEmpty(marker.TitleBox.PlainText))
                            {
                                g.SetClip(marker.TitleBounds, CombineMode.Intersect);

                                Color c = Color.FromArgb(128, marker.ContentAppearance.ForeColor.ToColor(e.ThemeColors, ThemeColorScheme.Light));
                                using (StringFormat sf = new StringFormat(StringFormat.GenericDefault) { LineAlignment = StringAlignment.Center })
                                {
                                    var titleBounds = marker.TotalTitleBounds;
                                    marker.TitleBox.DefaultFont.DrawString(g, Properties.Resources.ClickToAddTitle, c, titleBounds, sf);
                                }
                            }
                            else
                            {
                                marker.TitleBox.Layer.InvokePaint(e);
                            }
                        }
                        finally
                        {
                            g.Restore(ts);
                        }
                    }

                    // The panel layer paints only when a description exists, while the description
                    // prompt below depends on HideText alone.
                    if (marker.HasDescription)
                    {
                        marker.Panel.Layer.InvokePaint(e);
                    }

                    if (!marker.DescriptionBox.HideText)
                    {
                        GraphicsState ds = g.Save();
                        try
                        {
                            // Empty description text shows the ClickToAddDescription prompt inside
                            // PanelBounds at the same half alpha.
                            if (string.IsNullOrEmpty(marker.DescriptionBox.PlainText))
                            {
                                g.SetClip(marker.PanelBounds, CombineMode.Intersect);
                                Color c = Color.FromArgb(128, marker.ContentAppearance.ForeColor.ToColor(e.ThemeColors, ThemeColorScheme.Light));
                                RectangleF r = marker.PanelBounds;
                                marker.DescriptionBox.DefaultFont.DrawString(g, Properties.Resources.ClickToAddDescription, c, r, StringFormat.GenericDefault);
                            }
                            else
                            {
                                marker.DescriptionBox.Layer.InvokePaint(e);
                            }
                        }
                        finally
                        {
                            g.Restore(ds);
                        }
                    }

                    if (marker.HasMedia)
                    {
                        // Media is clipped from just below the title, plus the top content margin,
                        // down to the padded label bottom. Replace drops the label clip set above.
                        RectangleF b = marker.LabelBoundsWithPadding;
                        RectangleF rc = RectangleF.FromLTRB(b.Left,
                            marker.TotalTitleBounds.Bottom + bwMargins.EXPANDING_LABEL_MARGIN_TOP_CONTENT,
                            b.Right, b.Bottom);
                        g.SetClip(rc, CombineMode.Replace);
                        marker.MediaShape.Layer.InvokePaint(e);
                    }
                }
                finally
                {
                    e.SetPaintState(PaintState.Label, false);
                    g.Restore(state);
                }
            }
        }
        #endregion

        #region Tooltip

        /// <summary>
        /// True when the title layer can show a tooltip. Otherwise it takes the description layer's
        /// answer when a description exists, and a missing layer counts as false.
        /// </summary>
        public override bool CanHaveStageToolTip
        {
            get
            {
                var titleShow = this.Marker.TitleBox.Layer?.CanHaveStageToolTip ?? false;
                if (!titleShow)
                {
                    if (this.Marker.HasDescription)
                    {
                        return this.Marker.DescriptionBox.Layer?.CanHaveStageToolTip ?? false;
                    }
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// The description wins over the title where both contain the point. Hidden text is
        /// skipped, and an empty string means no tooltip.
        /// </summary>
        protected internal override string GetToolTip(Point mousePoint)
        {
            if (this.Marker.HasDescription && !this.Marker.DescriptionBox.HideText)
            {
                if (this.Marker.DescriptionBounds.Contains(mousePoint))
                {
                    return this.Marker.DescriptionBox.Layer.GetToolTip(mousePoint);
                }
            }
            if (!this.Marker.TitleBox.HideText)
            {
                if (this.Marker.TitleBounds.Contains(mousePoint))
                {
                    return this.Marker.TitleBox.Layer.GetToolTip(mousePoint);
                }
            }

            return string.Empty;
        }

        #endregion

        /// <summary>
        /// Also renders when only the label overlaps the clip rectangle, so a label lying away from
        /// the marker still repaints.
        /// </summary>
        protected override bool RendersIn(RectangleF clipRect)
        {
            var b = base.RendersIn(clipRect);
            if (!b)
            {
                return this.Marker.LabelBounds.IntersectsWith(clipRect);
            }
            return b;
        }

        /// <summary>
        /// The shadow is skipped whenever ShowLabel holds, that is, while this marker is the only
        /// selected layer and not an animation state.
        /// </summary>
        protected override void OnPaintShadow(PaintLayerEventArgs e, EnhMetafile cachemeta, bool innershadow, RectangleF mbounds, Graphics graphics, RectangleF destrect, float linewidth)
        {
            if (ShowLabel(e))
            {
                return;
            }

            base.OnPaintShadow(e, cachemeta, innershadow, mbounds, graphics, destrect, linewidth);
        }
    }
}
