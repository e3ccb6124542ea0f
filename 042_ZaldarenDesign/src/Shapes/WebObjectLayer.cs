/*
 * Paints web object shapes in the editor, drawing either a cached thumbnail or a placeholder
 * showing the URL over the base shape painting, and adds an unavailable overlay while an in-slide
 * object is being dropped. Drag previews get an outline, and resizing uses side handles.
 */
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Zaldaren.Design.Shapes
{
    public class WebObjectLayer : ShapeLayer
    {
        protected override Handles GetDragHandles() => GetSizeHandles();

        protected override void OnPaintShape(PaintLayerEventArgs e)
        {
            // Base painting runs first, so the thumbnail or placeholder is drawn over it.
            base.OnPaintShape(e);

            var shape = (this.Shape as IWebObjectShape);

            var bounds = e.Bounds;
            if (shape != null)
            {
                // A cached thumbnail is drawn only when it is current, and either the shape is
                // selected or the thumbnail is a custom one. Otherwise the placeholder is drawn.
                if (shape.Thumbnail is not null && !shape.IsThumbnailDirty && (e.Contains(PaintState.Selected) || shape.ThumbnailType == ThumbnailType.Custom))
                {
                    shape.PaintThumbnail(e.Graphics, bounds);
                }
                else
                {
                    var isSelected = !e.Contains(PaintState.Selected);
                    WebObjectPainter.PaintWebObjectPlaceholder(e.Graphics, bounds, shape.Url, isSelected, fontSize: 14f, e.Alpha);
                }
            }

            // The overlay appears only while a shape is being dropped and the object displays in
            // the slide.
            if (e.Contains(PaintState.DroppingShape) && shape is not null)
            {
                if (shape.VideoDisplayMode == Enums.VideoDisplayMode.InSlide)
                {
                    WebObjectPainter.PaintWebObjectUnavailableOverlay(e.Graphics, bounds, shape.WebObjectTypeName);
                }
            }
        }

        protected override void PaintDrag(Graphics graphics, Metafile metaFile, RectangleF destRect, RectangleF srcRect, PaintLayerEventArgs e)
        {
            // After the base drag image, an outline is drawn at the destination rectangle.
            base.PaintDrag(graphics, metaFile, destRect, srcRect, e);
            using (var pen = new Pen(Color.FromArgb(77, 115, 153)))
            {
                graphics.DrawRectangle(pen, destRect.Left, destRect.Top, destRect.Width, destRect.Height);
            }
        }

        /// <summary>
        /// Default size handles are the side handles only.
        /// </summary>
        protected override Handles DefaultSizeHandles => Handles.Sides;

        public WebObjectLayer(Layers layers, IShape shape) : base(layers, shape)
        {
        }
    }
}
