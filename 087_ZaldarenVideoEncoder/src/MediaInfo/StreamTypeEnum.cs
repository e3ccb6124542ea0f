/*
 * Two stream kinds, with Video as zero and hence the default value.
 */
namespace Zaldaren.Video.Encoder.MediaInfo;
public enum StreamTypeEnum
{
    Video,
    Audio
}
