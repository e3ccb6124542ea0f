/*
 * Paints combo box shapes: the frame is drawn with ControlPaint.DrawComboBox over the normalized
 * bounds. Around both text paint paths it sets the shape's PaintingForPrint from the print state
 * and clears it in finally, so an exception during print painting cannot leave later screen
 * painting in print mode.
 */
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Model;
using System.Drawing;

namespace Zaldaren.Design.Shapes.Controls;

public class ComboBoxLayer : ControlLayer
{
    protected override void OnPaintSwf(PaintLayerEventArgs e)
    {
        RectangleF r = e.Bounds;
        r = ImagingHelper.NormalizeRectangle(r);

        ControlPaint.DrawComboBox(e.Graphics, r);
    }

    protected internal override void OnPaintText(PaintLayerEventArgs e)
    {
        var cbs = this.Shape as IComboBoxShape;
        // Must be set before the base paints the text, because the shape reads it while producing
        // that text.
        cbs.PaintingForPrint = e.Contains(PaintState.Print);
        try
        {
            base.OnPaintText(e);
        }
        finally
        {
            cbs.PaintingForPrint = false;
        }
    }

    protected internal override void OnPaintEditText(PaintLayerEventArgs e)
    {
        var cbs = this.Shape as IComboBoxShape;
        cbs.PaintingForPrint = e.Contains(PaintState.Print);
        try
        {
            base.OnPaintEditText(e);
        }
        finally
        {
            cbs.PaintingForPrint = false;
        }
    }

    public ComboBoxLayer(Layers layers, IShape shape)
        : base(layers, shape)
    {
    }

}
