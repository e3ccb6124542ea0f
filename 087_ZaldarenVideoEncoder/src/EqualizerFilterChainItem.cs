using System.Globalization;
using Zaldaren.Video.Encoder.Internal;

namespace Zaldaren.Video.Encoder;

/// <summary>
/// Changes brightness (-1 to 1, 0 keeps it) and contrast (a factor, 1 keeps it) with FFmpeg's eq
/// filter. The output label is "equalized".
/// </summary>
public sealed class EqualizerFilterChainItem(float brightness, float contrast) : FilterChainItem
{
    private const string ChainOutput = "equalized";

    public override string FilterChainToken => ChainOutput;

    public float Brightness { get; } = brightness;

    public float Contrast { get; } = contrast;

    public override string ToString(string chainInput, string chainOutput)
    {
        return string.Format(CultureInfo.InvariantCulture,
            "[{0}] eq=brightness={1}:contrast={2} [{3}]",
            chainInput, Brightness, Contrast, chainOutput);
    }
}
