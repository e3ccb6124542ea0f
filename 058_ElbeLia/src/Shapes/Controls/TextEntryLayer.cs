/*
 * Layer for text-entry shapes. It offers only left and right size handles and turns autofit off.
 * When the paint tag is a MetafileState whose Adornment has the 256 flag set, it draws the warning
 * image over the base appearance.
 */
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Resources;

namespace ElbeLia.Shapes.Controls;

public class TextEntryLayer : TextBoxLayer
{
	/// <summary>
	/// Initializes a new instance of the <see cref="TextEntryLayer" /> class.
	/// </summary>
	/// <param name="layers">The layers.</param>
	/// <param name="shape">The shape.</param>
    public TextEntryLayer(Layers layers, IShape shape)
        : base(layers, shape)
    {
    }
    protected override Handles DefaultSizeHandles
    {
        get
        {
            return Handles.SideLR;
        }
    }
    protected override bool SupportsAutofit
    {
        get
        {
            return false;
        }

    }
    protected override void OnPaintAppearance(PaintLayerEventArgs e)
    {
        base.OnPaintAppearance(e);
       MetafileState metafileState = e.Tag as MetafileState;
       var bounds = ImagingHelper.NormalizeRectangle(e.Bounds);
       if (metafileState != null && ((int)metafileState.Adornment & 256) > 0)
       {
            //using image is needed for gdiplus
           using (var img = StockResources.GetImage(StockImages.Warning))
           {
               // Drawn 2 pixels from the left and centred vertically: a bounds height of 30 and a
               // 16-pixel image give y = 7.
               e.Graphics.DrawImage(img, new Rectangle(2, (int)((bounds.Height - img.Height)/2), img.Width, img.Height));
           }
       }
      
    }
}
