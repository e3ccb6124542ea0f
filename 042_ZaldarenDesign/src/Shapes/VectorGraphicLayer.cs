using Zaldaren.Drawing.Imaging;
using Zaldaren.Design.Commands;
using System.Drawing;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using System.Drawing.Imaging;
using Zaldaren.Design.UI.Ribbon;

namespace Zaldaren.Design.Shapes
{
    public class VectorGraphicLayer : ShapeLayer
    {
        public VectorGraphicLayer(Layers layers, IShape shape) : base(layers, shape)
        {
        }

        protected override Handles GetDragHandles() => GetSizeHandles();

        /// <summary>
        /// Draws the rastered asset, tinted by the shape's fore colour, stretched into the paint
        /// bounds and at half alpha while selected.
        /// </summary>
        protected override void OnPaint(PaintLayerEventArgs e)
        {
            //create a colored version of the asset
            var isDark = Shape.Appearance?.ForeColor.ToColor(ProjectProvider.CurrentThemeColors, FormatterContext.ColorScheme);

            //Check for graphics - sometimes we can still get pasting events with picture layer data
            //that has no graphics - cause no idea why
            if (this.Shape is not IVectorGraphicShape svgGraphicShape || svgGraphicShape.Asset is not IVectorAsset vectorAsset || vectorAsset.GetRasteredImage(isDark) is null)
            {
                return;
            }

            // Drawing is done under the GDI lock. The rastered image is fetched again here after
            // the null check above.
            using (GdiSafeLock.Enter())
            {
                var bitmap = vectorAsset.GetRasteredImage(isDark);
                var size = bitmap.Size;

                using (var imgAttrib = new ImageAttributes())
                {
                    //Create a matrix container to hold our color matrix
                    var matrix = new ColorMatrix(new[]
                    {
                        new[] { 1F, 0f, 0f, 0f, 0f },
                        new[] { 0f, 1f, 0f, 0f, 0f },
                        new[] { 0f, 0f, 1f, 0f, 0f },
                        new[] { 0f, 0f, 0f, e.PaintState.HasFlag(PaintState.Selected) ? 0.5f : 1f, 0f }, // full alpha normally, .5 when selected
                        new[] { 0f, 0f, 0f, 0f, 1f }
                    });

                    //Get the location to display the image, based on the paint event args bounds
                    var loc = e.Bounds;

                    // DrawImage takes three points: upper-left, upper-right and lower-left.
                    // Together they map the whole bitmap onto the bounds.
                    var points = new PointF[]
                    {
                    new PointF(loc.Left, loc.Top),
                    new PointF(loc.Left + loc.Width, loc.Top ),
                    new PointF(loc.Left, loc.Top + loc.Height)
                    };

                    //Set the matrix to the attribute
                    imgAttrib.SetColorMatrix(matrix);
                    //Draw      
                    e.Graphics.DrawImage(bitmap, points, new RectangleF(new PointF(0, 0), size), GraphicsUnit.Pixel, imgAttrib);
                }
            }


        }

        protected override void OnPaintShapeLayer(PaintLayerEventArgs paintLayerEventArgs)
        {
            OnPaint(paintLayerEventArgs);
        }

        protected override void OnPaintContent(PaintLayerEventArgs e)
        {
            OnPaint(e);
        }
    }
}
