using Zaldaren.Collections;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Model;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Zaldaren.Design.Shapes.Simple
{
    /// <summary>
    /// Represents a drawing shape on a slide.
    /// </summary>
    public class DrawingShapeLayer : TextBoxLayer
    {
        private const float SIZE_OUTER_MARGIN = 5.5f;

        /// <summary>
        /// Converts a negative-sized rectangle into a valid rectangle
        /// with a possible zero sized width or height.
        /// </summary>
        /// <param name="bounds">The bounds</param>
        /// <returns>a new RectangleF</returns>
        protected override RectangleF AdjustUnscaledFrame(RectangleF bounds)
        {
            // A negative extent is grown by one more unit and its origin shifted by one, keeping
            // the far edge where it was: a width of -10 at X 20 becomes -11 at X 21.
            if (bounds.Width < 0)
            {
                bounds.Width--;
                bounds.X++;
            }
            if (bounds.Height < 0)
            {
                bounds.Height--;
                bounds.Y++;
            }

            return bounds;
        }

        /// <summary>
        /// Gets the PaintState for this frame.
        /// </summary>
        /// <returns><see cref="PaintState"/> enumeration object</returns>
        protected override PaintState GetPaintState(IImageContext imageContext, PaintState pstate)
        {
            PaintState state = base.GetPaintState(imageContext, pstate);

            // Outside editing, a shape with no stroke and no fill has nothing of its own to draw,
            // so changes are routed to the background layer or a normal paint.
            if (((long)state & (long)PaintState.Edit) == 0 &&
                this.Shape.Appearance.LineType == LineType.None &&
                this.Shape.Appearance.FillType == FillType.None)
            {
                if ((state & (PaintState.Property | PaintState.PropertyText)) > 0)
                {
                    if ((state & PaintState.PropertyText) > 0)
                    {
                        // A text-only change needs the background repainted only when the shape
                        // also moved or rotated.
                        if (this.Location != this.OldLocation || !this.Rotation.Equals(this.OldRotation))
                        {
                            state |= PaintState.Background;
                        }
                    }
                    else
                    {
                        state |= PaintState.Background;
                    }
                }
                else if ((state & PaintState.PropertyText) == 0)
                {
                    state |= PaintState.Default;
                }
            }

            return state;
        }

        /// <summary>
        /// Gets whether the control supports hit testing on path.
        /// </summary>
        protected override bool HitTestPath
        {
            get { return true; }
        }

        /// <summary>
        /// Gets whether the control supports hit testing on frame.
        /// </summary>
        protected virtual bool HitTestFrame
        {
            get { return true; }
        }

        /// <summary>
        /// Determines whether the rendered path is visible,
        /// provided the path and point specified.
        /// </summary>
        /// <param name="p">The point</param>
        /// <returns>Boolean value indicating success</returns>
        protected virtual bool PathIsVisible(GraphicsPath path, PointF p)
        {
            return path != null && path.IsVisible(p);
        }

        /// <summary>
        /// Determines whether the path has any transparency.
        /// </summary>
        protected virtual bool HasTransparentFill
        {
            get { return this.Shape.Appearance.FillType == Zaldaren.Enums.FillType.None; }
        }

        /// <summary>
        /// Determines whether the stroke of the path is visible.
        /// </summary>
        protected virtual bool IsStrokeVisible
        {
            get { return this.Shape.Appearance.LineType != Zaldaren.Enums.LineType.None; }
        }

        /// <summary>
        /// Gets whether to hit test all when the control is selected.
        /// </summary>
        protected virtual bool HitTestAllWhenSelected
        {
            get { return true; }
        }

        /// <summary>
        /// Gets the drag edge for the specified mouse x and y coordinates.
        /// </summary>
        /// <param name="x">The mouse x coordinate.</param>
        /// <param name="y">The mouse y coordinate.</param>
        /// <returns><see cref="DragEdge"/> enumeration object</returns>
        protected override DragEdge GetDragEdge(int x, int y)
        {
            Control parent = this.StageContext as Control;
            if (parent == null)
            {
                return DragEdge.None;
            }

            // While a shape is being inserted, every point acts as the bottom-right corner so the
            // drag sizes the new shape.
            if ((this.StageContext as Stage)?.IsInserting == true)
            {
                return DragEdge.SizeBR;
            }

            PointF p;

            if (this.StageContext is IPointTransformer vt)
            {
                p = vt.NonInvertedTransformPoint(new PointF(x, y));
            }
            else
            {
                // Without a point transformer, the live cursor position is used instead of the x
                // and y arguments.
                p = new PointF(Cursor.Position.X, Cursor.Position.Y);
                p = parent.PointToClient(Point.Round(p));
            }

            RectangleF boundsFrame = this.Transform(this.Location, null, ref p);

            string text = (this.Shape as IDrawingShape)?.PlainText;

            DragEdge edge = base.GetDragEdge(x, y);
            if (this.HitTestFrame && boundsFrame.Contains(p) &&
                edge != DragEdge.Rotate &&
                edge != DragEdge.MirrorVertical &&
                edge != DragEdge.MirrorHorizontal &&
                edge != DragEdge.RotateLeft &&
                edge != DragEdge.RotateRight &&
                edge != DragEdge.MirrorLeftRight)
            {
                edge = DragEdge.Move;
            }
            else
            {
                // A selected shape keeps Inside anywhere the base reports it, so it can be dragged
                // without hitting its exact outline.
                if (edge == DragEdge.Move && this.Selected && this.HitTestFrame && this.HitTestAllWhenSelected)
                {
                    return edge;
                }

                if (edge == DragEdge.Text && string.IsNullOrEmpty(text))
                {
                    edge = DragEdge.Move;
                }
            }

            // Nothing of a shape with no fill, no stroke and no text can be hit, so path testing
            // is skipped.
            if (edge == DragEdge.RemoveTransform ||
                edge == DragEdge.MirrorLeftRight ||
                (this.HasTransparentFill &&
                 !this.IsStrokeVisible &&
                 string.IsNullOrEmpty(text)))
            {
                return edge;
            }

            if ((edge != DragEdge.None && !this.HitTestPath) ||
                (this.HitTestPath &&
                 (edge == DragEdge.None ||
                  edge == DragEdge.Move ||
                  edge == DragEdge.Text)))
            {
                if (!this.New && !this.Shape.ImmediateEdit)
                {
                    using (GraphicsPath path = this.GetPath(null))
                    {
                        RectangleF bounds = path?.GetBounds() ?? RectangleF.Empty;

                        // RectangleF.IsEmpty is true when either side is zero, as for a straight
                        // line; with a visible stroke such a path still counts, and only a
                        // zero-by-zero path is treated as empty.
                        bool emptyBounds = bounds.IsEmpty;
                        if (emptyBounds && this.IsStrokeVisible)
                        {
                            emptyBounds = bounds.Width == 0 && bounds.Height == 0;
                        }

                        if (this.HitTestPath && !emptyBounds)
                        {
                            edge = DragEdge.None;
                        }

                        PointF point = new Point(x, y);
                        // The mouse point is undone through every ancestor's rotation and then
                        // this layer's own, then made relative to the top-left corner, so it
                        // matches the unrotated path and text bounds.
                        for (Layer parent2 = this.GetParent(); parent2 != null; parent2 = parent2.GetParent())
                        {
                            _ = parent2.DrawRotation;
                            point = ImagingHelper.RotatePoint(point, Layer.RotationPt(RotationStyle.DrawRotation, parent2.DrawLocation), 0f - parent2.Rotation);
                        }

                        point = ImagingHelper.RotatePoint(point, Layer.RotationPt(RotationStyle.DrawRotation, this.Location), 0f - this.Rotation);
                        point = new PointF(point.X - (float)this.Location.Left, point.Y - (float)this.Location.Top);

                        RectangleF rtextBounds = ImagingHelper.NormalizeRectangle((this.Shape as IDrawingShape)?.TextBounds ?? Rectangle.Empty);
                        if (rtextBounds != RectangleF.Empty)
                        {
                            // Clicking inside the text bounds selects the text only when there is
                            // text; otherwise it falls back to the shape body.
                            if (rtextBounds.Contains(point.X, point.Y) && !string.IsNullOrEmpty(text))
                            {
                                return DragEdge.Text;
                            }
                            else if (edge == DragEdge.Text)
                            {
                                edge = DragEdge.Move;
                            }
                        }

                        if (edge == DragEdge.Move || this.HitTestPath)
                        {
                            if (path != null && !emptyBounds)
                            {
                                RectangleF pathBounds = ImagingHelper.NormalizeRectangle(boundsFrame);
                                RectangleF outerPathBounds = pathBounds;
                                pathBounds.Inflate(SIZE_OUTER_MARGIN, SIZE_OUTER_MARGIN);
                                outerPathBounds.Inflate(-SIZE_OUTER_MARGIN, -SIZE_OUTER_MARGIN);
                                // A band SIZE_OUTER_MARGIN wide on each side of the frame edge, 11
                                // units in all, grabs a selected shape even off its outline.
                                if (this.HitTestFrame &&
                                    this.Selected &&
                                    pathBounds.Contains(p.X, p.Y) &&
                                    !outerPathBounds.Contains(p.X, p.Y))
                                {
                                    return DragEdge.Move;
                                }

                                if (outerPathBounds.Contains(p) || this.HitTestPath || !this.Selected)
                                {
                                    if (this.HitTestPath &&
                                        !this.HasTransparentFill &&
                                        this.PathIsVisible(path, point))
                                    {
                                        return DragEdge.Move;
                                    }
                                    else if (this.HasTransparentFill || !this.PathIsVisible(path, point))
                                    {
                                        if (!this.IsStrokeVisible)
                                        {
                                            edge = DragEdge.None;
                                        }
                                        else
                                        {
                                            // The outline hit zone is never thinner than 3 units,
                                            // so hairline strokes can still be clicked.
                                            float width = Math.Max(3, this.Shape.HitTestLineWidth);
                                            using (Pen pen = new Pen(Color.White, width))
                                            {
                                                if (!path.IsOutlineVisible(point.X, point.Y, pen))
                                                {
                                                    edge = DragEdge.None;
                                                }
                                                else if (this.HitTestPath)
                                                {
                                                    return DragEdge.Move;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return edge;
        }

        /// <summary>
        /// Converts a clockwise angle measured from the top into a screen point on a circle; the
        /// angle is wrapped once into range, so values beyond one extra turn are not fully wrapped.
        /// For example, 90 becomes 360 math degrees, giving (centre X + radius, centre Y).
        /// </summary>
        internal static PointF GetPoint(PointF centerPt, float radius, float angle)
        {
            if (angle > 360)
            {
                angle -= 360;
            }

            if (angle < 0)
            {
                angle += 360;
            }

            angle = (360 - angle) + 90;

            float x = (float)(Math.Cos(2 * Math.PI * angle / 360) * radius) + centerPt.X;
            // Negating the sine accounts for screen Y growing downward.
            float y = -(float)(Math.Sin(2 * Math.PI * angle / 360) * radius) + centerPt.Y;

            return new PointF(x, y);
        }

        public DrawingShapeLayer(Layers layers, IShape shape)
            : base(layers, shape)
        {
        }
    }
}
