/*
 * Picks a reader for a file asset: it tries to load the file as an image first and sends anything
 * that does not load that way to the FFmpeg reader.
 */
using Zaldaren.Replay.Model.Assets;

namespace Zaldaren.Replay.Platform
{
    internal static class MediaFileFactory
    {
        public static IMediaFile Create(IFileAsset source)
        {
            IMediaFile mediaFile = ImageMediaFile.Create(source);
            if (mediaFile != null)
            {
                return mediaFile;
            }
            return new FFmpegMediaFile(source);
        }
    }
}
