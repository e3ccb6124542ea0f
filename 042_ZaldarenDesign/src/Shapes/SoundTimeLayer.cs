using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.View.Layers;

namespace Zaldaren.Design.Shapes
{
    /// <summary>
    /// Timeline row of a sound: its wave is drawn by the context's SoundTimeLayerRenderer, whose
    /// cached wave images are dropped and redrawn when the wave changes.
    /// </summary>
    public sealed class SoundTimeLayer : TimeLayer
    {
        private readonly ITimeLayerContext context;

        public SoundTimeLayer(ITimeLayerContext context) : base(context)
        {
            this.context = context;
        }

        public void UpdateWaveImages()
        {
            (context as SoundTimeLayerContext)?.SoundTimeLayerRenderer.ClearWaveImages();
            Invalidate();
        }
    }
}
