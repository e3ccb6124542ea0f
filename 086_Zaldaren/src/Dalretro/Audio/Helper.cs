/*
 * Shared internals for the audio code. It holds error message texts, plus CheckError, which turns
 * any non-zero result into an AudioException. Buffer sizing helpers turn a format and a duration
 * into a byte count. It also reports the largest format size from the compression manager and
 * keeps marshalled sizes and Type objects for interop structures. Every member is static, so the
 * class keeps no per-instance state.
 */
using System;

namespace Dalretro.Audio
{
    internal class Helper
    {
        internal const String DataformatisnotMPEGLayer3Error = "Data format is not 'MPEG Layer-3'";
        internal const String transformError = "It is not succeeded to transform this data format";        
        internal const String CannotfinddataError = "Can not find data";
        internal const String InvalidheaderError = "Invalid header";
        internal const String InvalidformatError = "Invalid format";
        internal const String acmFormatSuggestError
         = "It is not succeeded to format conversion";
        internal const String acmStreamPrepareHeaderError =
         "It is not succeeded to prepare the header of the stream";
        internal const String convertError = "Error convert";
        internal const String convertdoneError = "Conversion wasn't done";
        internal const String acmStreamOpenError =
         "It is not succeeded to open the stream of conversion of data";

        /// <summary>
        /// Zero means success; every other value throws an AudioException with the given text.
        /// </summary>
        internal static void CheckError(int err, String errStr)
        {
            if (err != 0)
            {
                throw new AudioException(errStr);
            }
        }
        /// <summary>
        /// Bytes for the duration, rounded down to whole blocks. Example: 176400 bytes/s for 500 ms
        /// gives 88200, and with nBlockAlign 4 that stays 88200. An MPEG Layer-3 format at 16000
        /// bytes/s for 100 ms gives 1600, which is below MinBuffer and so is raised to 4000.
        /// </summary>
        internal static int GetBufferSizeInMs(IntPtr format, int ms)
        {
            int size;
            WaveFormat wf = AudioCompressionManager.GetWaveFormat(format);
            size = (wf.nAvgBytesPerSec * ms) / 1000;
            size /= wf.nBlockAlign;
            size *= wf.nBlockAlign;
            // Only MPEG Layer-3 buffers are raised to MinBuffer; other formats may come out
            // smaller, even 0 for a very short duration.
            if (size < Helper.MinBuffer &&
                wf.wFormatTag == (int)AudioCompressionManager.FormatTags.WAVE_FORMAT_MPEGLAYER3)
            {
                size = Helper.MinBuffer;
            }
            return size;
        }
        // Returns the size for buffer recording
        private static int GetBufferSize(IntPtr format, bool autoSizeBuffer, int bufferSize)
        {
            // A caller-chosen size is used as is; auto sizing asks for half a second, rounded to
            // whole blocks.
            if (!autoSizeBuffer)
                return bufferSize;
            return GetBufferSizeInMs(format, 500);
        }

        /// <summary>
        /// Gets maximum size of format for all installed drivers.
        /// </summary>
        internal static int MaxSizeFormat
        {
            get
            {                
                return GetMaxSizeFormat();
            }
        }
        /// <summary>
        /// Queries acmMetrics with no driver handle, on every read of MaxSizeFormat. Because size
        /// starts at 0, if the call leaves it unchanged or below the WaveFormat size, the
        /// WaveFormat size is returned instead.
        /// </summary>
        private static int GetMaxSizeFormat()
        {
            int size = 0;
            WinApi.acmMetrics(IntPtr.Zero, WinApi.ACM_METRIC_MAX_SIZE_FORMAT, ref size);
            int sizeOfWaveFormatEx = System.Runtime.InteropServices.Marshal.SizeOf(typeof(WaveFormat));
            if (size < sizeOfWaveFormatEx)
                size = sizeOfWaveFormatEx;
            return size;
        }

        /// <summary>
        /// These marshalled sizes and Type objects are computed once, when Helper is first used,
        /// and then read as plain fields.
        /// </summary>
        internal static Type typeOfMIXERCONTROL = typeof(WinApi.MIXERCONTROL);
        internal static int SizeOfMIXERCONTROL = System.Runtime.InteropServices.Marshal.SizeOf<WinApi.MIXERCONTROL>();
        internal static int SizeOfMIXERLINECONTROLS = System.Runtime.InteropServices.Marshal.SizeOf<WinApi.MIXERLINECONTROLS>();
        internal static int SizeOfMIXERLINE = System.Runtime.InteropServices.Marshal.SizeOf<WinApi.MIXERLINE>();
        internal static int SizeOfMIXERCAPS = System.Runtime.InteropServices.Marshal.SizeOf<WinApi.MIXERCAPS>();
        internal static int SizeOfMIXERCONTROLDETAILS = System.Runtime.InteropServices.Marshal.SizeOf<WinApi.MIXERCONTROLDETAILS>();
        internal static int SizeOfMIXERCONTROLDETAILS_SIGNED = System.Runtime.InteropServices.Marshal.SizeOf<WinApi.MIXERCONTROLDETAILS_SIGNED>();
        internal static Type typeOfMIXERCONTROLDETAILS_LISTTEXT = typeof(WinApi.MIXERCONTROLDETAILS_LISTTEXT);
        internal static int SizeOfMIXERCONTROLDETAILS_LISTTEXT = System.Runtime.InteropServices.Marshal.SizeOf<WinApi.MIXERCONTROLDETAILS_LISTTEXT>();

        internal static int SizeOfAcmFormatChoose = System.Runtime.InteropServices.Marshal.SizeOf<WinApi.AcmFormatChoose>();
        internal static int SizeOfAcmStreamHeader = System.Runtime.InteropServices.Marshal.SizeOf<WinApi.AcmStreamHeader>();
        internal static int SizeOfWaveInCaps = System.Runtime.InteropServices.Marshal.SizeOf<WinApi.WaveInCaps>();
        internal static int SizeOfWaveOutCaps = System.Runtime.InteropServices.Marshal.SizeOf<WinApi.WaveOutCaps>();

        /// <summary>
        /// The smallest buffer GetBufferSizeInMs returns for MPEG Layer-3 data.
        /// </summary>
        internal static int MinBuffer = 4000;

        /// <summary>The size of a DWORD, the value of one channel in a mixer control's details.</summary>
        internal const int DWORD_Length = 4;

        /// <summary>The wave format tags the library names.</summary>
        internal static class Format
        {
            internal const int WAVE_FORMAT_PCM = 0x0001;
            internal const int WAVE_FORMAT_ALAW = 0x0006;
            internal const int WAVE_FORMAT_MULAW = 0x0007;
            internal const int WAVE_FORMAT_MPEGLAYER3 = 0x0055;
        }
        internal static int BufferSizeInMS = 100;

        internal static Type typeOfWaveFormatEx = typeof(WinApi.WaveFormatEx);
        internal static Type typeOfWaveHdr = typeof(WinApi.WaveHdr);
        internal static int SizeOfWaveHdr = System.Runtime.InteropServices.Marshal.SizeOf(
            typeof(WinApi.WaveHdr));
        internal static int SizeOfMmTime = System.Runtime.InteropServices.Marshal.SizeOf(
         typeof(WinApi.MmTime));
        internal static Type typeOfFormatTagDetails = typeof(FormatTagDetails);
        internal static Type typeOfFormatDetails = typeof(FormatDetails);
        internal static Type typeOfDriverDetails = typeof(DriverDetails);
        internal static Int32 SizeOfAcmFormatTagDetails = System.Runtime.InteropServices.Marshal.SizeOf(typeof(WinApi.AcmFormatTagDetails));
        internal static Int32 SizeOfAcmFormatDetails = System.Runtime.InteropServices.Marshal.SizeOf(typeof(WinApi.AcmFormatDetails));
        internal static Int32 SizeOfAcmDriverDetails = System.Runtime.InteropServices.Marshal.SizeOf(typeof(WinApi.AcmDriverDetails));
    }
}
