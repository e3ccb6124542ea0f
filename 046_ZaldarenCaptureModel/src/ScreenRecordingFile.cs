/*
 * Describes a loaded recording: file name, frame count and rate, length, size and a shared bitmap
 * handle.
 */
namespace Zaldaren.Capture.Model
{
    public record ScreenRecordingFile
    {
        public string Filename;
        public int FrameCount;
        public int FramesPerSecond;
        public int Length;
        public int Width;
        public int Height;
        public MemoryMappedBitmapHandle BitmapHandle;
    }
}
