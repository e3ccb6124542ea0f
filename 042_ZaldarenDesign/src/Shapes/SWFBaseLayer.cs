/*
 * Provides a base layer for shapes whose content a subclass paints. It turns off autofit, uses the
 * size handles for dragging, and removes the mouse-paint and fake-player-repaint flags from the
 * paint state. When painting is allowed, it fills the pixel-aligned bounds with transparent or
 * white, according to the shape's Transparent flag, and then calls OnPaintSwf. A move that changes
 * the size by more than half a unit clears the shape's cached content.
 */
using System;
using System.Drawing;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes
{

	public class SWFBaseLayer : TextBoxBaseLayer
    {
        protected override bool SupportsAutofit
        {
            get { return false; }
        }

        protected override Handles GetDragHandles()
        {
            return GetSizeHandles();
        }

        protected override void OnMoved(LayerMoveEventArgs e)
        {
            var loc = Location;

            // Sums the absolute change in width and height. A change of 0.3 plus 0.3 gives 0.6 and
            // clears the cache, while 0.2 plus 0.2 gives 0.4 and keeps it.
            if (Math.Abs(OldLocation.Width - loc.Width) + Math.Abs(OldLocation.Height - loc.Height) > 0.5)
            {
                var swfShape = (Shape as ISwfBaseShape);
                swfShape.ClearSwfCache();
            }
            base.OnMoved(e);
        }

        protected virtual bool Ready {
            get { return true; }
        }

        protected virtual PointF RenderOffset {
            get { return new PointF(0, 0); }
        }

        protected override PaintState GetPaintState(IImageContext imageContext, PaintState pstate)
        {
            return base.GetPaintState(imageContext, pstate) & ~PaintState.MousePaint & ~PaintState.RequestFakePlayerLayerRepaint;
        }

        protected override void OnPaintShape(Zaldaren.Drawing.Imaging.PaintLayerEventArgs e)
        {
            base.OnPaintShape(e);

            if (!ShouldPaintShape(e))
                return;

            var shape = Shape as ISwfBaseShape;

            var newSize = e.Bounds;

            var graphics = e.Graphics;

            // The union of the truncated and ceiling rectangles covers every pixel the fractional
            // bounds touch. For example, x 1.5 and width 2.2 truncate to 1..3 and ceil to 2..5, so
            // the union spans 1..5.
            var c = Rectangle.Union(Rectangle.Truncate(newSize), Rectangle.Ceiling(newSize));

            c = ImagingHelper.NormalizeRectangle(c);

            if (shape.Transparent)
            {
                graphics.FillRectangle(Brushes.Transparent, c);
            }
            else
            {
                graphics.FillRectangle(Brushes.White, c);
            }

            OnPaintSwf(e);
        }

        protected virtual void OnPaintSwf(Zaldaren.Drawing.Imaging.PaintLayerEventArgs e)
        {
         
        }

        protected virtual bool ShouldPaintShape(Zaldaren.Drawing.Imaging.PaintLayerEventArgs e)
        {
            // Painting is skipped when there is no shape or when the event still carries the fake
            // player repaint request.
            return Shape != null && !e.Contains(PaintState.RequestFakePlayerLayerRepaint);
        }

        public SWFBaseLayer(Layers layers, IShape shape)
            : base(layers, shape)
        {
        }
    }
}
