/*
 * Lists noise reduction levels, with None as the zero default.
 */
namespace Zaldaren.Video.Encoding
{
    public enum VideoNoiseReduction
    {
        None,
        Light,
        Heavy
    }
}
