/*
 * Image encodings, with Unknown at zero so a default value reads as Unknown.
 */
namespace Zaldaren.Drawing.Imaging
{
    public enum ImageEncoding
    {
        Unknown = 0,
        DefineBitsJPEG2,
        DefineBitsLossless,
        DefineBitsLossless2,
        DefineBitsJPEG3,
    }
}
