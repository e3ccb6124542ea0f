using System.Drawing;

namespace Zaldaren.Video.Encoder;

public static class EncodeHelper
{
    /// <summary>
    ///     This is in Microsoft's sample code as a similar function for recorded video but doesn't appear to accommodate for
    ///     any user-passed Size variable. I believe this needs to accept a size to work correctly.
    /// </summary>
    private static int RoundDimensionsForEncoding(int value)
        => (value + 1) / 2 * 2;

    public static Size RoundDimensionsForEncoding(Size sz)
    {
        sz.Width = RoundDimensionsForEncoding(sz.Width);
        sz.Height = RoundDimensionsForEncoding(sz.Height);
        return sz;
    }
}
