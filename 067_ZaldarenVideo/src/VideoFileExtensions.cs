/*
 * Holds video file extensions, each with its leading dot, in the form Path.GetExtension returns.
 */
namespace Zaldaren.Video
{
    public static class VideoFileExtensions
    {
        public const string Flv = ".flv";
        public const string Swf = ".swf";
        public const string Mp4 = ".mp4";
        public const string Webm = ".webm";
    }
}
