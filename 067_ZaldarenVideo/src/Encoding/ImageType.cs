/*
 * Lists overlay image formats: JPEG, PNG, GIF and BMP, with None zero.
 */
namespace Zaldaren.Video.Encoding
{
    public enum ImageType
    {
        None,
        Jpeg,
        Png,
        Gif,
        Bmp
    }
}
