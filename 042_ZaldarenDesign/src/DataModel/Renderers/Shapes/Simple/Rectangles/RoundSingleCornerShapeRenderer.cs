/*
 * Draws a rectangle with only its top-right corner rounded. It reuses the corner value, handle
 * dragging, undo and serialization of the generic snip single-corner renderer, and replaces only
 * path building and painting. AddToPath builds the shape on normalized bounds and then warps it
 * onto the original bounds. OnPaintAppearance fills and outlines that path, then transforms and
 * stores it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Rectangles;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Rectangles;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Rectangles
{
    [Serializable]
    public sealed class RoundSingleCornerShapeRenderer : SnipSingleCornerShapeRenderer<global::Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Rectangles.RoundSingleCornerShapeRendererModel>
    {
        internal RoundSingleCornerShapeRenderer(IShape shape,global::Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Rectangles.RoundSingleCornerShapeRendererModel model) : base(shape, model)
        {
        }

        #region Serialization

        private RoundSingleCornerShapeRenderer(SerializationInfo info,StreamingContext context)
			: base(info,context)
        {
        }

        #endregion

        public override void AddToPath(GraphicsPath path, RectangleF bounds)
        {
            RectangleF normalBounds = bounds;
            normalBounds = normalBounds.NormalizeRectangle();
            // This is the shorter side times the relative corner: for normalized bounds of 100 by
            // 60 and Corner 0.25 it gives 0.25 × 60 = 15 pixels.
            float cornerInPixels = GetCornerInPixels(normalBounds);
            if (cornerInPixels <= 0)
            {
                // A zero corner gives a plain rectangle.
                path.AddRectangle(normalBounds);
            }
            else
            {
                // Draws a quarter arc from 270 to 360 degrees in a box twice the corner size at
                // the top-right. With 15 pixels that box is 30 by 30 and the arc ends 15 pixels
                // down the right edge, where the straight lines continue to the other three
                // corners.
                path.AddArc(normalBounds.Right - 2 * cornerInPixels, normalBounds.Top, cornerInPixels * 2, cornerInPixels * 2, 270, 90);
                path.AddLines(new PointF[] { 
                                                    new PointF( normalBounds.Right,normalBounds.Bottom), 
                                                    new PointF(normalBounds.Left, normalBounds.Bottom), 
                                                    new PointF(normalBounds.Left,normalBounds.Top) 
                                                });
            }
            path.CloseAllFigures();
            if (!bounds.Equals(normalBounds))
            {
                // WarpPath maps the normalized rectangle onto the parallelogram given by the
                // original top-left, top-right and bottom-left points. When the original bounds
                // differ from the normalized ones, for example with a negative width, this places
                // the rounded corner in the original orientation.
                path.WarpPath(new PointF[] 
                                        { 
                                            new PointF(bounds.Left,bounds.Top), 
                                            new PointF(bounds.Right,bounds.Top), 
                                            new PointF(bounds.Left,bounds.Bottom) 
                                        }, normalBounds);
            }
        }

        public override void OnPaintAppearance(PaintLayerEventArgs e)
        {
            var path = new GraphicsPath();
            AddToPath(path, e.Bounds);
            RectangleF normalBounds = e.Bounds;
            normalBounds = normalBounds.NormalizeRectangle();

            // Unlike the base class, this passes the normalized bounds to the fill and outline
            // step along with the already warped path.
            FillAndOutlinePath(e, path, normalBounds);
            TransformPath(path, e.Bounds);
            SetPath(path);
        }
    }
}
