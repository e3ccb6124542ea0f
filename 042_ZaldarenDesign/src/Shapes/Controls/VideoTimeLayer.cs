/*
 * The timeline layer type that video time contexts create; it adds nothing to TimeLayer.
 */
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.View.Layers;

namespace Zaldaren.Design.Shapes.Controls
{ 
    public sealed class VideoTimeLayer : TimeLayer
    {
        public VideoTimeLayer(ITimeLayerContext context) : base(context)
        {
        }
    }
}
