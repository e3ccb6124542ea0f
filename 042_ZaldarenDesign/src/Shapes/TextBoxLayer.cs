/*
 * Draws a text box shape on the design surface: a dashed frame while editing or outside overlay
 * passes, paint-state flags chosen from its appearance, selection and preview, and a drag preview.
 * A box with neither line nor fill is dragged as a translucent white placeholder.
 * PaintDragAutofitBorders then uses OldLocation and Location to show how the drag would change the
 * autofit mode, drawing an edge or the corners in the theme base color before the autofit button.
 * GetPaintState drops the background flag again whenever the box holds visible text.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using Zaldaren.Collections.Generic;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.Shapes
{
    public class TextBoxLayer : TextBoxBaseLayer
    {
        /// <summary>
        /// The dashed rectangle (8 on, 3 off, in multiples of the pen width) is used when the pass
        /// is not an overlay or when the shape is being edited; only overlay passes on a shape that
        /// is not being edited reach the base frame.
        /// </summary>
        protected override void PaintFrame(Graphics g, RectangleF bounds, Color frameColor, PaintState paintState)
        {
            if (!paintState.IsSet(PaintState.Overlay) || Shape.IsEditing)
            {
                bounds = bounds.NormalizeRectangle();
                using (var p = new Pen(frameColor))
                {
                    p.DashStyle = DashStyle.Custom;
                    p.DashPattern = new[] { 8f, 3f };
                    g.DrawRectangle(p,
                         bounds.Left,
                         bounds.Top,
                         bounds.Width,
                         bounds.Height);
                }
                return;
            }
            base.PaintFrame(g, bounds, frameColor, paintState);
        }
        /// <summary>
        /// Starts from the base state and changes it only for a box with no line, no fill and no
        /// Alternate flag. A selected box asks for CaptureAlternate, but in preview it does so only
        /// after it has moved or rotated away from OldLocation or OldRotation. An unselected box
        /// outside preview gets Background.
        /// </summary>
        protected override PaintState GetPaintState(IImageContext imageContext, PaintState pstate)
        {

            var state = base.GetPaintState(imageContext, pstate);

            if (!state.IsSet(PaintState.Alternate) &&
                Shape.Appearance.LineType == LineType.None &&
                Shape.Appearance.FillType == FillType.None)
            {
                if (state.IsSet(PaintState.Selected))
                {
                    if (state.IsSet(PaintState.Preview))
                    {

                        if (!Location.Equals(OldLocation) || !Rotation.Equals(OldRotation))
                        {
                            state |= PaintState.CaptureAlternate;
                        }
                    }
                    else
                    {
                        state |= PaintState.CaptureAlternate;
                    }

                }
                else if (!state.IsSet(PaintState.Preview))
                {
                    state |= PaintState.Background;
                }
            }

            // Background, whether the base set it or it was set just above, is removed once the
            // text has a non-whitespace character: "  hi " clears it, while "   " or null keeps
            // it. The direct cast throws InvalidCastException if Shape is not an ITextBoxBase.
            if (state.IsSet(PaintState.Background))
            {
                var txt = ((ITextBoxBase)Shape).PlainText;
                if (txt != null && txt.Trim().Length > 0)
                {
                    state &= ~PaintState.Background;
                }
            }
            return state;
        }

        /// <summary>
        /// An invisible box (no fill, no line) is dragged as a half-transparent white rectangle.
        /// Its outline is light gray under the new autofit defaults and black otherwise. Other
        /// boxes use the base drag image. Autofit markers are added in both cases.
        /// </summary>
        protected override void PaintDrag(Graphics graphics, Metafile metaFile, RectangleF destRect, RectangleF srcRect, PaintLayerEventArgs e)
        {
            destRect = destRect.NormalizeRectangle();
            if (Shape.Appearance.FillType == FillType.None &&
                Shape.Appearance.LineType == LineType.None)
            {
                using (var b = new SolidBrush(Color.FromArgb(127, Color.White)))
                {
                    graphics.FillRectangle(b, destRect);
                }

                graphics.DrawRectangle(Project.UseNewAutofitDefaults ? Pens.LightGray : Pens.Black, destRect.Left, destRect.Top, destRect.Width, destRect.Height);
            }
            else
            {
                base.PaintDrag(graphics, metaFile, destRect, srcRect, e);
            }
            // The cast requires e to be a PaintLayeredEventArgs, whose ClipRectangle is used to
            // place the autofit button.
            PaintDragAutofitBorders(graphics, ((Zaldaren.Windows.Forms.PaintLayeredEventArgs)e).ClipRectangle);
        }

        /// <summary>
        /// Draws nothing unless ShouldShowAutofit allows it. The marker depends on the autofit mode
        /// and wrap flag produced by the move from OldLocation to Location: a line along the bottom
        /// edge for width-wrapping with wrap, a line along the right edge for width-wrapping
        /// without wrap, and dots at the four corners otherwise.
        /// </summary>
        void PaintDragAutofitBorders(Graphics graphics, RectangleF clipRect)
        {
            if (!ShouldShowAutofit())
            {
                return;
            }

            float scale;
            // Only the scale is kept; the Matrix returned by Transform is disposed right away.
            using (var t = graphics.Transform)
            {
                scale = t.GetScale();
            }

            var (oldAutofit, oldWrap) = GetAutofitChangeFromLocationChange(OldLocation, Location);

            // Restore in finally undoes the translation, so the autofit button drawn afterwards is
            // placed in the untranslated space.
            var g = graphics.Save();
            try
            {

                // Shapes on the current container are drawn at the origin. Shapes whose slide is
                // an IShapeState are offset by that shape's Origin, and PointF.Empty is used when
                // that chain gives null.
                var p = Shape.Slide == ProjectProvider.CurrentShapeContainer ? PointF.Empty : (Shape.Slide as IShapeState)?.Shape.Origin ?? PointF.Empty;

                graphics.TranslateTransform(p.X, p.Y);

                // This reads as (oldAutofit == WidthWraps) & oldWrap, because == binds tighter
                // than &.
                if (oldAutofit == Autofit.WidthWraps & oldWrap)
                {
                    // ch is 0 when the drag leaves the box's current autofit and wrap unchanged,
                    // and -1 otherwise, which lifts the line one unit above the bottom edge.
                    var ch = (oldAutofit == TextBox.Autofit && oldWrap == TextBox.WrapText) ? 0 : -1;

                    using (var pen = new Pen(MetroTheme.ColorTable.BaseColor))
                    {
                        graphics.DrawLine(pen,
                            Location.BottomLeft() + new Size(0, ch), Location.BottomRight() + new Size(0, ch));
                    }
                }
                else if (oldAutofit == Autofit.WidthWraps && !oldWrap)
                {
                    // The same offset rule applies horizontally: -1 moves the right-edge line one
                    // unit to the left.
                    var ch = (oldAutofit == TextBox.Autofit && oldWrap == TextBox.WrapText) ? 0 : -1;
                    using (var pen = new Pen(MetroTheme.ColorTable.BaseColor))
                    {
                        graphics.DrawLine(pen,
                            Location.TopRight() + new Size(ch, 0), Location.BottomRight() + new Size(ch, 0));
                    }
                }
                else
                {
                    // The radius is divided by the transform scale so each dot stays 3 device
                    // units at any zoom; at scale 2, d is 1.5 and each dot fills a 3 by 3
                    // rectangle in page units.
                    var d = 3f / scale;
                    var pts = new[] { Location.TopLeft(), Location.TopRight(), Location.BottomLeft(), Location.BottomRight() };
                    using (var b = new SolidBrush(MetroTheme.ColorTable.BaseColor))
                    {
                        foreach (var pt in pts)
                        {
                            var pr = new RectangleF(pt, SizeF.Empty);
                            pr.Inflate(d, d);
                            graphics.FillEllipse(b, pr);
                        }

                    }
                }

            }
            finally
            {
                graphics.Restore(g);
            }

            // Its kind of a hack drawing autofit after, but we don't really want to ajust clip/transform
            using (var matrix = new Matrix())
            {
                // The rotation about the center of DrawLocation lets the autofit button follow the
                // rotated box.
                matrix.RotateAt(Rotation, RotationPt(RotationStyle.Center, DrawLocation));
                var r = GetScaledButtonBounds(ShapeButton.Autofit, clipRect, matrix, scale);
                OnPaintAutofit(graphics, r, true, oldAutofit, oldWrap);
            }
        }

        /// <summary>
        /// Adds the center, top-side and frame handles to the base handles.
        /// </summary>
        protected override Handles DefaultSizeHandles => base.DefaultSizeHandles | Handles.Center | Handles.SideT | Handles.Frame;

        public TextBoxLayer(Layers layers, IShape shape)
          : base(layers, shape)
        {

        }
    }

}
