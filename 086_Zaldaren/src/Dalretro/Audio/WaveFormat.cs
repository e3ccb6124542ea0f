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
        /// <summary>The format tags the readers set (Windows' registered wave format tags).</summary>
        public const short WAVE_FORMAT_PCM = 0x0001;
        public const short WAVE_FORMAT_ALAW = 0x0006;
        public const short WAVE_FORMAT_MULAW = 0x0007;
        public const short WAVE_FORMAT_GSM610 = 0x0031;

        public short wFormatTag;
        public short nChannels;
        public int nSamplesPerSec;
        public int nAvgBytesPerSec;
        public short nBlockAlign;
        public short wBitsPerSample;
        public short cbSize;
    }
}
