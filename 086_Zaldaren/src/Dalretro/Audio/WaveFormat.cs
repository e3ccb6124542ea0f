using System.Runtime.InteropServices;

namespace Dalretro.Audio
{
    /// <summary>
    /// The WAVEFORMATEX header of a waveform-audio format, read from and written to native format
    /// blocks as they stand in a wave file's "fmt " chunk.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class WaveFormat
    {
        public short wFormatTag;
        public short nChannels;
        public int nSamplesPerSec;
        public int nAvgBytesPerSec;
        public short nBlockAlign;
        public short wBitsPerSample;
        public short cbSize;
    }
}
