/*
 * Shared constants and helpers for the interop code: marshalled sizes of the WinApi structures,
 * computed once when the class is first used, plus error texts. CheckError turns a non-success
 * result into an AudioException, and GetBufferSize picks a recording or playback buffer size from
 * a wave format. MaxSizeFormat combines the ACM's reported largest format size with the managed
 * WaveFormat size, so a format buffer of that size can hold either.
 */
using System;
using System.Runtime.InteropServices;

namespace Dalretro.Audio
{
    internal class Helper
    {
        #region Static
        internal static Type typeOfMIXERCONTROL = typeof(WinApi.MIXERCONTROL);
        internal static Int32 SizeOfMIXERCONTROL = Marshal.SizeOf(typeOfMIXERCONTROL);

        internal static Int32 SizeOfMIXERLINECONTROLS = Marshal.SizeOf(typeof(WinApi.MIXERLINECONTROLS));
        internal static Int32 SizeOfMIXERLINE = Marshal.SizeOf(typeof(WinApi.MIXERLINE));
        internal static Int32 SizeOfMIXERCAPS = Marshal.SizeOf(typeof(WinApi.MIXERCAPS));
        internal static Int32 SizeOfMIXERCONTROLDETAILS = Marshal.SizeOf(typeof(WinApi.MIXERCONTROLDETAILS));
        internal static Int32 SizeOfMIXERCONTROLDETAILS_SIGNED = Marshal.SizeOf(typeof(WinApi.MIXERCONTROLDETAILS_SIGNED));

        internal const string DataformatisnotMPEGLayer3Error = @"Data format is not 'MPEG Layer-3'";
        internal const string transformError = "It is not succeeded to transform this data format";

        internal static Type typeOfMIXERCONTROLDETAILS_LISTTEXT = typeof(WinApi.MIXERCONTROLDETAILS_LISTTEXT);
        internal static Int32 SizeOfMIXERCONTROLDETAILS_LISTTEXT = Marshal.SizeOf(typeof(WinApi.MIXERCONTROLDETAILS_LISTTEXT));

        internal static Int32 SizeOfAcmFormatChoose = Marshal.SizeOf(typeof(WinApi.AcmFormatChoose));
        internal static Int32 SizeOfAcmStreamHeader = Marshal.SizeOf(typeof(WinApi.AcmStreamHeader));
        internal static Int32 SizeOfWaveInCaps = Marshal.SizeOf(typeof(WinApi.WaveInCaps));
        internal static Int32 SizeOfWaveOutCaps = Marshal.SizeOf(typeof(WinApi.WaveOutCaps));

        internal const string CannotfinddataError = "Can not find data";
        internal const string InvalidheaderError = "Invalid header";
        internal const string InvalidformatError = "Invalid format";
        internal const string acmFormatSuggestError = "It is not succeeded to format conversion";
        internal const string acmStreamPrepareHeaderError = "It is not succeeded to prepare the header of the stream";
        internal const string convertError = "Error convert";
        internal const string convertdoneError = "Conversion wasn't done";
        internal const string acmStreamOpenError = "It is not succeeded to open the stream of conversion of data";
        /// <summary>
        /// Smallest buffer, in bytes, that GetBufferSize allows for MPEG Layer-3 data; it is a
        /// writable static field, and GetBufferSize reads it on each call.
        /// </summary>
        internal static Int32 MinBuffer = 4000;

        /// <summary>
        /// Any result other than NOERROR throws an AudioException carrying only errStr; the numeric
        /// code itself is not placed in the exception.
        /// </summary>
        internal static void CheckError(int err, string errStr)
        {
            if (err != (int)WinApi.MmSysErr.NOERROR)
            {
                throw new AudioException(errStr);
            }
        }

        /// <summary>
        /// Returns bufferSize unchanged when autoSizeBuffer is false. Otherwise it aims for about
        /// half a second of audio, rounded down to a whole number of blocks so that no sample frame
        /// is split.
        /// </summary>
        internal static int GetBufferSize(IntPtr format, bool autoSizeBuffer, int bufferSize)
        {
            int nSize;
            if (!autoSizeBuffer)
            {
                nSize = bufferSize;
            }
            else
            {
                WaveFormat waveFormat = AudioCompressionManager.GetWaveFormat(format);
                // Example: 16-bit stereo at 44100 Hz has nAvgBytesPerSec 176400 and nBlockAlign 4,
                // giving 88200, already a multiple of 4. An MP3 format averaging 4000 bytes per
                // second with nBlockAlign 1 gives 2000, which the check below raises to MinBuffer.
                nSize = waveFormat.nAvgBytesPerSec / 2;
                nSize /= waveFormat.nBlockAlign;
                nSize *= waveFormat.nBlockAlign;
                if ((nSize < MinBuffer) && (waveFormat.wFormatTag == (short)WinApi.WaveFormats.WAVE_FORMAT_MPEGLAYER3))
                {
                    nSize = MinBuffer;
                }
                else if (waveFormat.wFormatTag == 0x161) // WAVE_FORMAT_WMAUDIO2
                {
                    nSize *= 4;
                }
            }
            return nSize;
        }
        internal static Type typeOfWaveFormatEx = typeof(WinApi.WaveFormatEx);
        internal static Type typeOfWaveHdr = typeof(WinApi.WaveHdr);
        internal static Int32 SizeOfWaveHdr = Marshal.SizeOf(typeof(WinApi.WaveHdr));
        internal static Int32 SizeOfMmTime = Marshal.SizeOf(typeof(WinApi.MmTime));

        internal static Type typeOfFormatTagDetails = typeof(FormatTagDetails);
        internal static Type typeOfFormatDetails = typeof(FormatDetails);
        internal static Type typeOfDriverDetails = typeof(DriverDetails);
        internal static Int32 SizeOfAcmFormatTagDetails = Marshal.SizeOf(typeof(WinApi.AcmFormatTagDetails));
        internal static Int32 SizeOfAcmFormatDetails = Marshal.SizeOf(typeof(WinApi.AcmFormatDetails));
        internal static Int32 SizeOfAcmDriverDetails = Marshal.SizeOf(typeof(WinApi.AcmDriverDetails));
        internal static Int32 MaxSizeFormat = GetMaxSizeFormat();
        private static Int32 GetMaxSizeFormat()
        {
            int formatSize = 0;
            // If the call leaves formatSize at zero, the WaveFormat size below still gives a
            // usable minimum.
            WinApi.acmMetrics(0, (uint)WinApi.AcmMetrics.AcmMetricMaxSizeFormat, ref formatSize);
            Type type = typeof(WaveFormat);
            Int32 sizeOfWaveFormat = Marshal.SizeOf(type);
            if (formatSize < sizeOfWaveFormat)
            {
                formatSize = sizeOfWaveFormat;
            }
            return formatSize;
        }
        #endregion

    }
}
