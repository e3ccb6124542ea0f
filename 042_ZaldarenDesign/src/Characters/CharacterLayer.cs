/*
 * Paints a character shape's picture layer with fast pixel offsetting and reports the character
 * accessible role; otherwise it behaves as PictureLayer.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zaldaren.Design.Shapes;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Characters;

internal sealed class CharacterLayer : PictureLayer
{
    public override AccessibleRole AccessibleRole => AccessibleRole.Character;

    public CharacterLayer(Layers layers, IShape shape) : base(layers, shape)
    {
    }

    public override void OnPaintImage(PaintLayerEventArgs e, RectangleF bounds, bool drawAsShape)
    {
        // The pixel offset mode is set before the base paint, so the image is drawn under it.
        e.Graphics.PixelOffsetMode = PixelOffsetMode.HighSpeed;

        base.OnPaintImage(e, bounds, drawAsShape);
    }
}
