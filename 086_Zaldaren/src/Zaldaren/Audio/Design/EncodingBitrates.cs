/*
 * Each value equals its rate in kilobits per second, so (int)Br128Kbps is 128; members run from
 * the highest rate to the lowest.
 */
namespace Zaldaren.Audio.Design;

public enum EncodingBitrates
{
    Br192Kbps = 192,
    Br160Kbps = 160,
    Br128Kbps = 128,
    Br112Kbps = 112,
    Br96Kbps = 96,
    Br80Kbps = 80,
    Br64Kbps = 64,
    Br56Kbps = 56,
    Br48Kbps = 48,
    Br40Kbps = 40,
    Br32Kbps = 32,
    Br24Kbps = 24,
    Br16Kbps = 16
}
