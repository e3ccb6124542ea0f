/*
 * Paints a word bank item with the same routine the drop spot layer uses, flagging whether the
 * shape is a drop spot. Both drag-painting overrides are left empty, so this layer draws nothing
 * while the item is dragged.
 */
using System.Security.Cryptography;
using Zaldaren.Drawing;

using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Text;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Shapes.Controls;

public class WordBankItemLayer : ButtonBaseLayer
{
    protected override void OnPaintSwf(PaintLayerEventArgs e)
    {
        RectangleF evalBounds = e.Bounds;
        evalBounds = ImagingHelper.NormalizeRectangle(evalBounds);
        ControlPaint.DrawWordBankItem(e.Graphics, evalBounds, Shape is IWordBankDropSpotShape);
    }

    public WordBankItemLayer(Layers layers, IShape shape)
        : base(layers, shape) { }

    /// <summary>
    /// This is empty, so no metafile drag preview is drawn for the item.
    /// </summary>
    protected override void PaintDrag(Graphics graphics, System.Drawing.Imaging.Metafile metaFile, RectangleF destRect, RectangleF srcRect, PaintLayerEventArgs e)
    {
    }

    protected internal override void PaintDrag(PaintLayeredEventArgs e)
    {
        //nothing by default, handle using pure shape
    }
}
