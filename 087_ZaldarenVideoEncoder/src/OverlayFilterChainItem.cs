using System.Drawing;
using System.Globalization;
using Zaldaren.Video.Encoder.Internal;

namespace Zaldaren.Video.Encoder;

/// <summary>
/// Lays the image in ImageFile over the video, its top left corner at Location. The output label
/// is "overlaid".
/// </summary>
public sealed class OverlayFilterChainItem(string imageFile, Point location) : FilterChainItem
{
    private const string ChainOutput = "overlaid";

    public override string FilterChainToken => ChainOutput;

    public string ImageFile { get; } = imageFile;

    public Point Location { get; } = location;

    public override string ToString(string chainInput, string chainOutput)
    {
        // The movie source reads the image as a second input. Forward slashes and an escaped
        // drive colon keep a Windows path whole through FFmpeg's two levels of filter parsing.
        var image = "'" + ImageFile.Replace('\\', '/').Replace(":", "\\:") + "'";
        return string.Format(CultureInfo.InvariantCulture,
            "movie={0} [overlay]; [{1}][overlay] overlay={2}:{3} [{4}]",
            image, chainInput, Location.X, Location.Y, chainOutput);
    }
}
