/*
 * Fixed names for the screen, speaker, webcam and microphone streams, each string equal to its
 * field name.
 */
namespace Zaldaren.Replay.Platform
{
    internal static class StreamNames
    {
        public static readonly string Screen = "Screen";
        public static readonly string Speaker = "Speaker";
        public static readonly string Webcam = "Webcam";
        public static readonly string Microphone = "Microphone";
    }
}
