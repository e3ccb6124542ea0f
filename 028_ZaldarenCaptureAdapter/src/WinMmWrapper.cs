/*
 * Declares the winmm.dll waveOut functions for counting, opening and closing audio output devices,
 * together with their result codes and a PCM format structure passed to waveOutOpen. Try turns a
 * result code into a bool. For any non-zero code it calls ShowError, which maps the code to
 * readable text and logs it through Loggers.Capture. That logger must therefore be set before any
 * error is reported.
 */
using System.Runtime.InteropServices;
using Microsoft.Extensions.Logging;

namespace Zaldaren.Capture.Adapter
{
    internal sealed class WinMmWrapper
    {
        public const int MMSYSERR_NOERROR = 0; // no error
        public const int MMSYSERR_ERROR = 1; // unspecified error
        public const int MMSYSERR_BADDEVICEID = 2; // device ID out of range
        public const int MMSYSERR_NOTENABLED = 3; // driver failed enable
        public const int MMSYSERR_ALLOCATED = 4; // device already allocated
        public const int MMSYSERR_INVALHANDLE = 5; // device handle is invalid
        public const int MMSYSERR_NODRIVER = 6; // no device driver present
        public const int MMSYSERR_NOMEM = 7; // memory allocation error
        public const int MMSYSERR_NOTSUPPORTED = 8; // function isn't supported
        public const int MMSYSERR_BADERRNUM = 9; // error value out of range
        public const int MMSYSERR_INVALFLAG = 10; // invalid flag passed
        public const int MMSYSERR_INVALPARAM = 11; // invalid parameter passed

        // wave error codes
        public const int WAVERR_BASE = 32;
        public const int WAVERR_BADFORMAT = 32; // unsupported wave format
        public const int WAVERR_STILLPLAYING = 33; // still something playing
        public const int WAVERR_UNPREPARED = 34; // header not prepared
        public const int WAVERR_SYNC = 35; // device is synchronous

        // waveOutOpen flags
        public const int CALLBACK_NULL = 0x00000;

        private const string mmdll = "winmm.dll";

        [DllImport(mmdll)]
        public static extern int waveOutGetNumDevs();

        /// <summary>
        /// WaveFormat is a class, so the marshaller passes it as a pointer, as the native call
        /// expects for its format argument.
        /// </summary>
        [DllImport(mmdll)]
        public static extern int waveOutOpen(
            out nint hWaveOut,
            nint uDeviceID,
            WaveFormat lpFormat,
            nint hWnd,
            nint dwInstance,
            int dwFlags);

        [DllImport(mmdll)]
        public static extern int waveOutClose(nint hWaveOut);

        /// <summary>
        /// Fields are laid out in declaration order to match the native WAVEFORMATEX structure;
        /// reordering them would corrupt the format the driver reads.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public sealed class WaveFormat
        {
            public WaveFormat(int samplespersecond, int bits, int channels)
            {
                // Tag 1 is the PCM format, for which no extra format bytes follow, hence cbSize 0.
                wFormatTag = 1;
                nChannels = (short)channels;
                nSamplesPerSec = samplespersecond;
                wBitsPerSample = (short)bits;
                cbSize = 0;

                // For 44100 Hz, 16 bits and 2 channels, the block is 2 × 2 = 4 bytes and the
                // average rate is 44100 × 4 = 176400 bytes per second; bits / 8 is integer
                // division, so 12 bits count as 1 byte.
                nBlockAlign = (short)(channels * (bits / 8));
                nAvgBytesPerSec = nSamplesPerSec * nBlockAlign;
            }

            public short wFormatTag;
            public short nChannels;
            public int nSamplesPerSec;
            public int nAvgBytesPerSec;
            public short nBlockAlign;
            public short wBitsPerSample;
            public short cbSize;
        }

        /// <summary>
        /// Returns true only for a success code; every other code is logged before false is
        /// returned.
        /// </summary>
        public static bool Try(int error)
        {
            if (error == WinMmWrapper.MMSYSERR_NOERROR)
            {
                return true;
            }

            WinMmWrapper.ShowError(error);

            return false;
        }

        /// <summary>
        /// Codes not in the switch, and success itself, leave the text empty, but the error is
        /// still logged and the empty text returned.
        /// </summary>
        public static string ShowError(int error)
        {
            var msg = string.Empty;
            switch (error)
            {
                case MMSYSERR_ERROR:
                    msg = "MMSYSERR_ERROR";
                    break;
                case MMSYSERR_BADDEVICEID:
                    msg = "MMSYSERR_BADDEVICEID - Specified device identifier is out of range";
                    break;
                case MMSYSERR_NOTENABLED:
                    msg = "MMSYSERR_NOTENABLED";
                    break;
                case MMSYSERR_ALLOCATED:
                    msg = "MMSYSERR_ALLOCATED";
                    break;
                case MMSYSERR_INVALHANDLE:
                    msg = "MMSYSERR_INVALHANDLE - Specified device handle is invalid";
                    break;
                case MMSYSERR_NODRIVER:
                    msg = "MMSYSERR_NODRIVER - No device driver is present";
                    break;
                case MMSYSERR_NOMEM:
                    msg = "MMSYSERR_NOMEM - Unable to allocate or lock memory.";
                    break;
                case MMSYSERR_NOTSUPPORTED:
                    msg = "MMSYSERR_NOTSUPPORTED";
                    break;
                case MMSYSERR_BADERRNUM:
                    msg = "MMSYSERR_BADERRNUM";
                    break;
                case MMSYSERR_INVALFLAG:
                    msg = "MMSYSERR_INVALFLAG";
                    break;
                case MMSYSERR_INVALPARAM:
                    msg = "MMSYSERR_INVALPARAM";
                    break;
                case WAVERR_BADFORMAT:
                    msg = "WAVERR_BADFORMAT - unsupported wave format";
                    break;
                case WAVERR_STILLPLAYING:
                    msg = "WAVERR_STILLPLAYING - still something playing";
                    break;
                case WAVERR_UNPREPARED:
                    msg = "WAVERR_UNPREPARED - header not prepared";
                    break;
                case WAVERR_SYNC:
                    msg = "WAVERR_SYNC - device is synchronous";
                    break;
                case MMSYSERR_NOERROR:
                    break;
            }

            // The numeric code is logged next to the text so that unmapped codes can still be
            // identified.
            Loggers.Capture.LogError("Audio Error = {ErrorDescription} (code {ErrorCode})", msg, error);

            return msg;
        }
    }
}
