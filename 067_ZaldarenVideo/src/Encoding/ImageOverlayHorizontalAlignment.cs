/*
 * Alignment members take negative values from -1 to -3, while None stays zero.
 */
namespace Zaldaren.Video.Encoding
{
    public enum ImageOverlayHorizontalAlignment
    {
        None,
        Left = -1,
        Center = -2,
        Right = -3
    }
}
