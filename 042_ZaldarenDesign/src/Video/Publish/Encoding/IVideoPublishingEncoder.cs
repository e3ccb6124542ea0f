/*
 * Encodes and saves a video from publish arguments and returns the results.
 */
namespace Zaldaren.Design.Video.Publish.Encoding
{
    public interface IVideoPublishingEncoder
    {
        EncodeAndSaveResults EncodeAndSave(VideoPublishArgs e);
    }
}
