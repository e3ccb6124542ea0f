/*
 * Audio channel layouts. Mono is zero, so a default value reads as Mono, not Unknown.
 */
namespace Zaldaren.Video.Encoder.MediaInfo;
public enum AudioChannelsEnum
{
    Mono,
    Stereo,
    DTS_5_1,
    Unknown
}
