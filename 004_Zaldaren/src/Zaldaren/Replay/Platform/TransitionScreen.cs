/*
 * Abstract screen whose Render draws a transition between two textures on a device, each texture
 * with its own opacity and scale, plus an interpolation value.
 */
using Zaldaren.Drawing;
using Zaldaren.Replay.Model.Drawing;

namespace Zaldaren.Replay.Platform {
    unsafe abstract class TransitionScreen : ScreenBase {
        public abstract void Render(
            IDevice device,
            double screenAspectRatio,
            ITexture textureFrom,
            float opacityFrom,
            double scaleFrom,
            ITexture textureTo,
            float opacityTo,
            double scaleTo,
            double interpolation);
    }
}
