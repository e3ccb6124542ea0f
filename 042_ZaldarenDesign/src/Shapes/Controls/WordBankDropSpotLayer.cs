/*
 * Paints a word bank drop spot in the editor by passing the normalized bounds to the shared word
 * bank drawing routine.
 */
using System.Security.Cryptography;
using Zaldaren.Drawing;

using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Controls
{
    public sealed class WordBankDropSpotLayer : ButtonBaseLayer
    {
        protected override void OnPaintSwf(PaintLayerEventArgs e)
        {
            RectangleF evalBounds = e.Bounds;
            evalBounds = ImagingHelper.NormalizeRectangle(evalBounds);
            // The last argument tells the routine whether the shape being drawn is a drop spot.
            ControlPaint.DrawWordBankItem(e.Graphics, evalBounds, Shape is IWordBankDropSpotShape);

        }
    
        public WordBankDropSpotLayer(Layers layers, IShape shape)
            : base(layers, shape) { }       
    }
}
