/*
 * Names MIME type strings as constants: JSON, MPEG audio, and text/event-stream for server-sent
 * events.
 */
namespace Zaldaren.ThreeSixty.Api.Internal
{
    internal static class MimeTypes
    {
        public const string ApplicationJson = "application/json";
        public const string AudioMpeg = "audio/mpeg";
        public const string TextEventStream = "text/event-stream";
    }
}
