/*
 * Lists video encoding types, with None as the zero default.
 */
namespace Zaldaren.Video.Encoding
{
    public enum VideoEncodingType
    {
        None,
        Cbr,
        Vbr1,
        Vbr2,
        Kq,
        Lossless
    }
}
