/*
 * Each member's value equals its bits per sample, from 2 to 5; None is zero.
 */
namespace Zaldaren.Video.Encoding
{
    public enum AdpcmBitsPerSample
    {
        None,
        Cs2Bit = 2,
        Cs3Bit = 3,
        Cs4Bit = 4,
        Cs5Bit = 5
    }
}
