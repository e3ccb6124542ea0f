/*
 * Texture extended with GetRenderTargetData, which takes a device and a render texture.
 */
using Zaldaren.Drawing;

namespace Zaldaren.Replay.Platform {
    unsafe interface IMemoryTexture : ITexture {
        void GetRenderTargetData(IDevice device, IRenderTexture renderTarget);
    }
}
