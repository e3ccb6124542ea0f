using System;
using System.Runtime.InteropServices;

namespace Dalretro.Audio
{
    /// <summary>
    /// Formats of the Audio Compression Manager: reads format blocks and asks the ACM drivers about
    /// format tags.
    /// </summary>
    public class AudioCompressionManager
    {
        public enum FormatTags
        {
            WAVE_FORMAT_MPEGLAYER3 = 0x0055,
        }

        /// <summary>
        /// Reads the WAVEFORMATEX header of the format block at format.
        /// </summary>
        public static WaveFormat GetWaveFormat(IntPtr format)
        {
            return (WaveFormat)Marshal.PtrToStructure(format, typeof(WaveFormat));
        }

        /// <summary>
        /// Bytes that the given seconds of audio take in this format.
        /// </summary>
        public static int Seconds2Bytes(WaveFormat format, int seconds)
        {
            return format.nAvgBytesPerSec * seconds;
        }

        /// <summary>
        /// Details of a format tag as the driver reports them.
        /// </summary>
        public static FormatTagDetails GetFormatTagDetails(int formatTag, IntPtr driver)
        {
            WinApi.AcmFormatTagDetails aftd = new WinApi.AcmFormatTagDetails();
            aftd.cbStruct = Helper.SizeOfAcmFormatTagDetails;
            aftd.dwFormatTag = formatTag;
            Helper.CheckError(WinApi.acmFormatTagDetails(driver, ref aftd, WinApi.ACM_FORMATTAGDETAILSF_FORMATTAG), Helper.transformError);
            FormatTagDetails details = new FormatTagDetails();
            details.FormatTagIndex = aftd.dwFormatTagIndex;
            details.FormatTag = aftd.dwFormatTag;
            details.FormatSize = aftd.cbFormatSize;
            details.Support = aftd.fdwSupport;
            details.StandardFormats = aftd.cStandardFormats;
            details.FormatTagName = aftd.szFormatTag;
            details.Driver = (int)driver;
            return details;
        }
    }
}
