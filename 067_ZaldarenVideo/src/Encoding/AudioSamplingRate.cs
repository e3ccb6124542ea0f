/*
 * Each value is the rate in hertz, for example 44100; None is zero.
 */
namespace Zaldaren.Video.Encoding
{
    public enum AudioSamplingRate
    {
        None,
        Rate5Khz = 5512,        // Hz
        Rate11Khz = 11025,
        Rate22Khz = 22050,
        Rate44Khz = 44100
    }
}
