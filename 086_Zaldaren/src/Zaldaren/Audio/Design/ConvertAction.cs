/*
 * Names conversion kinds; None is zero, the default value.
 */
namespace Zaldaren.Audio.Design
{
    public enum ConvertAction
    {
        None,
        Wave2Mp3,
        Mp3ToWave,
        DownMix,
        Resample
    }
}
