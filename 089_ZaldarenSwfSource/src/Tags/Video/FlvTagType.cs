/*
 * Type codes that each FLV tag writes as its first byte.
 */
namespace Zaldaren.SwfSource.Tags.Video
{
    public enum FlvTagType : int
    {
        Audio = 0x08,
        Video = 0x09,
        OnMetadata = 0x12,
    }
}
