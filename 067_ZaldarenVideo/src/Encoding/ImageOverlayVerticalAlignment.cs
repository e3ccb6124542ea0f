/*
 * Alignment members take negative values from -1 to -3, while None stays zero.
 */
namespace Zaldaren.Video.Encoding
{
    public enum ImageOverlayVerticalAlignment
    {
        None,
        Top = -1,
        Center = -2,
        Bottom = -3
    }
}
