/*
 * Draws an action sub frame as video, clipped to the stage viewport when a stage context exists,
 * and restores the graphics state even if painting throws.
 */
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Drawing.Imaging;

namespace ElbeLia.SubFrame;

public sealed class ActionSubFrameLayer : VideoLayer
{
    public ActionSubFrameLayer(Layers layers, IShape shape) : base(layers, shape)
    {
    }

    /// <summary>
    /// The poster frame shows when the shape is missing or disposed, when its timeline CanShow
    /// (Interactive for ActionSubFrame) is false, or when the base asks for it.
    /// </summary>
    public override bool ShowPosterFrame => Shape == null || Shape.IsDisposed || !((ITime)Shape).CanShow ||
                                            base.ShowPosterFrame;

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
