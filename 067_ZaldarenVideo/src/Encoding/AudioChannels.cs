/*
 * Lists channel layouts by implicit value: None is 0, Mono is 1 and Stereo is 2.
 */
namespace Zaldaren.Video.Encoding
{
    public enum AudioChannels
    {
        None,
        Mono,
        Stereo
    }
}
