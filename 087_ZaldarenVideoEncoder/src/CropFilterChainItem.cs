/*
 * Emits one ffmpeg crop step for a filter chain; a 640x360 rectangle at (10,20) with input "in"
 * and output "out" gives "[in] crop=640:360:10:20 [out]".
 */
using System.Drawing;
using Zaldaren.Video.Encoder.Internal;

namespace Zaldaren.Video.Encoder;

public sealed class CropFilterChainItem(Rectangle cropRectangle) : FilterChainItem
{
    private const string ChainOutput = "cropped";

    public override string FilterChainToken => ChainOutput;

    public Rectangle CropRectangle { get; } = cropRectangle;
    public override string ToString(string chainInput, string chainOutput)
    {
        const string crop = "[{0}] crop={1}:{2}:{3}:{4} [{5}]";

        return string.Format(crop,
            chainInput,
            CropRectangle.Width, CropRectangle.Height,
            CropRectangle.X, CropRectangle.Y,
            chainOutput);
    }
}
