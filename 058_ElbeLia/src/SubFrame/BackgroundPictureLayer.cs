/*
 * Paints the background picture clipped to the stage viewport when a stage context exists;
 * restoring the saved state in finally keeps the clip from outlasting this paint.
 */
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Drawing.Imaging;

namespace ElbeLia.SubFrame;

public sealed class BackgroundPictureLayer : PictureLayer
{
    public BackgroundPictureLayer(Layers layers, IShape shape) : base(layers, shape)
    {
    }

    protected override void OnPaint(PaintLayerEventArgs e)
    {
        var save = e.Graphics.Save();
        try
        {
            if (Layers.StageContext != null)
                e.Graphics.SetClip(Layers.StageContext.ViewPort);
            base.OnPaint(e);
        }
        finally
        {
            e.Graphics.Restore(save);
        }
    }
}
