/*
 * Layer for a Likert scale label that keeps TextBoxLayer behaviour but overrides drag painting,
 * both frame painting methods and custom painting with empty bodies, so none of those are drawn
 * for this layer; the constructor only forwards to the base.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Model;
using HtmlAgilityPack;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Shapes.Controls;

public sealed class LikertScaleLabelLayer : TextBoxLayer

{
    #region Public Members
    public LikertScaleLabelLayer(Layers layers, IShape shape) : base(layers, shape) { }
    #endregion

    #region Event Handling
    protected internal override void PaintDrag(PaintLayeredEventArgs e)
    {
    }

    protected override void OnPaintFrame(PaintLayerEventArgs e, RectangleF bounds, Matrix m)
    {
    }

    protected override void PaintFrame(Graphics g, RectangleF bounds, System.Drawing.Color frameColor,
        PaintState paintState)
    {
    }

    #endregion

    protected override void OnPaintCustom(PaintLayerEventArgs e)
    {
    }
}
