using System;
using System.Runtime.InteropServices;

namespace Dalretro.Audio
{
    /// <summary>
    /// The waveform-audio, mixer and Audio Compression Manager declarations of winmm.dll and
    /// msacm32.dll (mmsystem.h and msacm.h pack their structures to one byte).
    /// </summary>
    internal sealed partial class WinApi
    {
        public const int ACM_METRIC_MAX_SIZE_FORMAT = 50;
        public const int ACM_FORMATTAGDETAILSF_FORMATTAG = 0x00000001;

        [DllImport("msacm32.dll")]
        public static extern int acmMetrics(IntPtr hao, int uMetric, ref int pMetric);

        public const int ACM_STREAMOPENF_NONREALTIME = 0x00000004;
        public const int ACM_STREAMSIZEF_SOURCE = 0x00000000;
        public const int ACM_STREAMCONVERTF_BLOCKALIGN = 0x00000004;
        public const int ACM_STREAMCONVERTF_START = 0x00000010;
        public const int ACM_STREAMCONVERTF_END = 0x00000020;

        /// <summary>A device's message about a header (done playing, or recorded data).</summary>
        public delegate void HeaderEventHandler(object sender, IntPtr header);

        public const int MMSYSERR_NOERROR = 0;
        public const int CALLBACK_WINDOW = 0x00010000;
        public const int CALLBACK_FUNCTION = 0x00030000;
        public const int WAVE_MAPPED = 0x0004;
        public const int WAVEHDR_DONE = 0x00000001;
        public const int WOM_OPEN = 0x3BB;
        public const int WOM_CLOSE = 0x3BC;
        public const int WOM_DONE = 0x3BD;
        public const int WIM_OPEN = 0x3BE;
        public const int WIM_CLOSE = 0x3BF;
        public const int WIM_DATA = 0x3C0;
        public const int MM_MIXM_LINE_CHANGE = 0x3D0;
        public const int MM_MIXM_CONTROL_CHANGE = 0x3D1;

        public enum MIXER_OBJECTF : uint
        {
            MIXER_OBJECTF_MIXER = 0x00000000,
            MIXER_OBJECTF_HMIXER = 0x80000000,
            MIXER_OBJECTF_WAVEOUT = 0x10000000,
            MIXER_OBJECTF_HWAVEOUT = 0x90000000,
            MIXER_OBJECTF_WAVEIN = 0x20000000,
            MIXER_OBJECTF_HWAVEIN = 0xA0000000,
        }

        public enum MIXERLINE_COMPONENTTYPE
        {
            DST_UNDEFINED = 0x0000,
            DST_DIGITAL = 0x0001,
            DST_LINE = 0x0002,
            DST_MONITOR = 0x0003,
            DST_SPEAKERS = 0x0004,
            DST_HEADPHONES = 0x0005,
            DST_TELEPHONE = 0x0006,
            DST_WAVEIN = 0x0007,
            DST_VOICEIN = 0x0008,
        }

        [DllImport("winmm.dll", CharSet = CharSet.Auto)]
        public static extern int waveOutGetErrorText(int mmrError, System.Text.StringBuilder pszText, int cchText);

        [DllImport("winmm.dll", CharSet = CharSet.Auto)]
        public static extern int waveInGetErrorText(int mmrError, System.Text.StringBuilder pszText, int cchText);

        [DllImport("winmm.dll")]
        public static extern int waveOutPrepareHeader(IntPtr hwo, WaveHdr pwh, int cbwh);

        [DllImport("winmm.dll")]
        public static extern int waveOutUnprepareHeader(IntPtr hwo, WaveHdr pwh, int cbwh);

        [DllImport("winmm.dll")]
        public static extern int waveOutWrite(IntPtr hwo, WaveHdr pwh, int cbwh);

        [DllImport("winmm.dll")]
        public static extern int waveInPrepareHeader(IntPtr hwi, WaveHdr pwh, int cbwh);

        [DllImport("winmm.dll")]
        public static extern int waveInUnprepareHeader(IntPtr hwi, WaveHdr pwh, int cbwh);

        [DllImport("winmm.dll")]
        public static extern int waveInAddBuffer(IntPtr hwi, WaveHdr pwh, int cbwh);

        [DllImport("winmm.dll")]
        public static extern int waveInOpen(ref IntPtr phwi, uint uDeviceID, IntPtr pwfx, waveInProc dwCallback, GCHandle dwInstance, int fdwOpen);

        public const int ACM_FORMATSUGGESTF_WFORMATTAG = 0x00010000;
        public const int ACM_FORMATENUMF_WFORMATTAG = 0x00010000;
        public const int ACM_FORMATENUMF_NCHANNELS = 0x00020000;
        public const int ACM_FORMATENUMF_NSAMPLESPERSEC = 0x00040000;
        public const int ACM_FORMATENUMF_WBITSPERSAMPLE = 0x00080000;

        [DllImport("msacm32.dll")]
        public static extern int acmFormatSuggest(IntPtr had, IntPtr pwfxSrc, IntPtr pwfxDst, int cbwfxDst, int fdwSuggest);

        [DllImport("msacm32.dll", CharSet = CharSet.Auto)]
        public static extern int acmFormatEnum(IntPtr had, ref AcmFormatDetails pafd, _acmFormatEnumCallback fnCallback, GCHandle dwInstance, int fdwEnum);

        [DllImport("winmm.dll")]
        public static extern int waveOutGetNumDevs();

        [DllImport("winmm.dll", CharSet = CharSet.Auto)]
        public static extern int waveOutGetDevCaps(int uDeviceID, ref WaveOutCaps pwoc, int cbwoc);

        [DllImport("winmm.dll")]
        public static extern int waveOutOpen(ref IntPtr phwo, uint uDeviceID, IntPtr pwfx, waveOutProc dwCallback, IntPtr dwInstance, int fdwOpen);

        [DllImport("winmm.dll")]
        public static extern int waveOutOpen(ref IntPtr phwo, uint uDeviceID, IntPtr pwfx, IntPtr dwCallback, IntPtr dwInstance, int fdwOpen);

        [DllImport("winmm.dll")]
        public static extern int waveOutClose(IntPtr hwo);

        [DllImport("winmm.dll")]
        public static extern int waveOutPrepareHeader(IntPtr hwo, IntPtr pwh, int cbwh);

        [DllImport("winmm.dll")]
        public static extern int waveOutUnprepareHeader(IntPtr hwo, IntPtr pwh, int cbwh);

        [DllImport("winmm.dll")]
        public static extern int waveOutWrite(IntPtr hwo, IntPtr pwh, int cbwh);

        [DllImport("winmm.dll")]
        public static extern int waveOutPause(IntPtr hwo);

        [DllImport("winmm.dll")]
        public static extern int waveOutRestart(IntPtr hwo);

        [DllImport("winmm.dll")]
        public static extern int waveOutReset(IntPtr hwo);

        [DllImport("winmm.dll")]
        public static extern int waveOutGetPosition(IntPtr hwo, ref MmTime pmmt, int cbmmt);

        [DllImport("winmm.dll")]
        public static extern int waveOutSetVolume(IntPtr hwo, uint dwVolume);

        [DllImport("winmm.dll")]
        public static extern int waveOutGetVolume(IntPtr hwo, ref uint pdwVolume);

        [DllImport("winmm.dll")]
        public static extern int waveInGetNumDevs();

        [DllImport("winmm.dll", CharSet = CharSet.Auto)]
        public static extern int waveInGetDevCaps(int uDeviceID, ref WaveInCaps pwic, int cbwic);

        [DllImport("winmm.dll")]
        public static extern int waveInOpen(ref IntPtr phwi, uint uDeviceID, IntPtr pwfx, waveInProc dwCallback, IntPtr dwInstance, int fdwOpen);

        [DllImport("winmm.dll")]
        public static extern int waveInOpen(ref IntPtr phwi, uint uDeviceID, IntPtr pwfx, IntPtr dwCallback, IntPtr dwInstance, int fdwOpen);

        [DllImport("winmm.dll")]
        public static extern int waveInClose(IntPtr hwi);

        [DllImport("winmm.dll")]
        public static extern int waveInPrepareHeader(IntPtr hwi, IntPtr pwh, int cbwh);

        [DllImport("winmm.dll")]
        public static extern int waveInUnprepareHeader(IntPtr hwi, IntPtr pwh, int cbwh);

        [DllImport("winmm.dll")]
        public static extern int waveInAddBuffer(IntPtr hwi, IntPtr pwh, int cbwh);

        [DllImport("winmm.dll")]
        public static extern int waveInStart(IntPtr hwi);

        [DllImport("winmm.dll")]
        public static extern int waveInStop(IntPtr hwi);

        [DllImport("winmm.dll")]
        public static extern int waveInReset(IntPtr hwi);

        [DllImport("winmm.dll")]
        public static extern int waveInGetPosition(IntPtr hwi, ref MmTime pmmt, int cbmmt);

        [DllImport("winmm.dll")]
        public static extern int mixerGetNumDevs();

        [DllImport("winmm.dll", CharSet = CharSet.Auto)]
        public static extern int mixerGetDevCaps(uint uMxId, ref MIXERCAPS pmxcaps, int cbmxcaps);

        [DllImport("winmm.dll")]
        public static extern int mixerOpen(ref IntPtr phmx, uint uMxId, IntPtr dwCallback, IntPtr dwInstance, uint fdwOpen);

        [DllImport("winmm.dll")]
        public static extern int mixerClose(IntPtr hmx);

        [DllImport("winmm.dll")]
        public static extern int mixerGetID(IntPtr hmxobj, out int puMxId, MIXER_OBJECTF fdwId);

        [DllImport("winmm.dll", CharSet = CharSet.Auto)]
        public static extern int mixerGetLineInfo(IntPtr hmxobj, ref MIXERLINE pmxl, uint fdwInfo);

        [DllImport("winmm.dll", CharSet = CharSet.Auto)]
        public static extern int mixerGetLineInfo(int uMxId, ref MIXERLINE pmxl, uint fdwInfo);

        [DllImport("winmm.dll", CharSet = CharSet.Auto)]
        public static extern int mixerGetLineControls(IntPtr hmxobj, ref MIXERLINECONTROLS pmxlc, int fdwControls);

        [DllImport("winmm.dll", CharSet = CharSet.Auto)]
        public static extern int mixerGetControlDetails(IntPtr hmxobj, ref MIXERCONTROLDETAILS pmxcd, uint fdwDetails);

        [DllImport("winmm.dll")]
        public static extern int mixerSetControlDetails(IntPtr hmxobj, ref MIXERCONTROLDETAILS pmxcd, uint fdwDetails);

        [DllImport("winmm.dll", CharSet = CharSet.Auto)]
        public static extern int mciSendString(string lpstrCommand, System.Text.StringBuilder lpstrReturnString, int uReturnLength, int hwndCallback);

        [DllImport("winmm.dll", CharSet = CharSet.Auto)]
        public static extern bool mciGetErrorString(int mcierr, System.Text.StringBuilder pszText, int cchText);

        [DllImport("msacm32.dll")]
        public static extern int acmStreamOpen(out IntPtr phas, IntPtr had, IntPtr pwfxSrc, IntPtr pwfxDst, IntPtr pwfltr, IntPtr dwCallback, IntPtr dwInstance, int fdwOpen);

        [DllImport("msacm32.dll")]
        public static extern int acmStreamSize(IntPtr has, int cbInput, out int pdwOutputBytes, int fdwSize);

        [DllImport("msacm32.dll")]
        public static extern int acmStreamPrepareHeader(IntPtr has, ref AcmStreamHeader pash, int fdwPrepare);

        [DllImport("msacm32.dll")]
        public static extern int acmStreamConvert(IntPtr has, ref AcmStreamHeader pash, int fdwConvert);

        [DllImport("msacm32.dll")]
        public static extern int acmStreamUnprepareHeader(IntPtr has, ref AcmStreamHeader pash, int fdwUnprepare);

        [DllImport("msacm32.dll")]
        public static extern int acmStreamClose(IntPtr has, int fdwClose);

        [DllImport("msacm32.dll", CharSet = CharSet.Auto)]
        public static extern int acmFormatTagDetails(IntPtr had, ref AcmFormatTagDetails paftd, int fdwDetails);

        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Auto)]
        public struct MIXERCAPS
        {
            public short wMid;
            public short wPid;
            public int vDriverVersion;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string szPname;
            public int fdwSupport;
            public int cDestinations;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Auto)]
        public struct MIXERLINE
        {
            public int cbStruct;
            public int dwDestination;
            public int dwSource;
            public int dwLineID;
            public int fdwLine;
            public IntPtr dwUser;
            public MIXERLINE_COMPONENTTYPE dwComponentType;
            public int cChannels;
            public int cConnections;
            public int cControls;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string szShortName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string szName;
            public int dwType;
            public int dwDeviceID;
            public short wMid;
            public short wPid;
            public int vDriverVersion;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string szPname;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MIXERCONTROL_BOUNDS
        {
            public int dwMinimum;
            public int dwMaximum;
            public int dwReserved2;
            public int dwReserved3;
            public int dwReserved4;
            public int dwReserved5;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MIXERCONTROL_METRICS
        {
            public int cSteps;
            public int dwReserved1;
            public int dwReserved2;
            public int dwReserved3;
            public int dwReserved4;
            public int dwReserved5;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Auto)]
        public struct MIXERCONTROL
        {
            public int cbStruct;
            public int dwControlID;
            public int dwControlType;
            public int fdwControl;
            public int cMultipleItems;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string szShortName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string szName;
            public MIXERCONTROL_BOUNDS Bounds;
            public MIXERCONTROL_METRICS Metrics;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MIXERLINECONTROLS
        {
            public int cbStruct;
            public int dwLineID;
            public int dwControl;
            public int cControls;
            public int cbmxctrl;
            public IntPtr pamxctrl;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MIXERCONTROLDETAILS
        {
            public uint cbStruct;
            public int dwControlID;
            public uint cChannels;
            public MIXERCONTROLDETAILS_UNION dummyUnionName;
            public uint cbDetails;
            public IntPtr paDetails;
        }

        /// <summary>The union of MIXERCONTROLDETAILS: the owner window (custom controls) or the item count.</summary>
        [StructLayout(LayoutKind.Explicit, Pack = 1)]
        public struct MIXERCONTROLDETAILS_UNION
        {
            [FieldOffset(0)]
            public IntPtr hwndOwner;
            [FieldOffset(0)]
            public int cMultipleItems;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MIXERCONTROLDETAILS_SIGNED
        {
            public int lValue;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Auto)]
        public struct MIXERCONTROLDETAILS_LISTTEXT
        {
            public int dwParam1;
            public int dwParam2;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string szName;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Auto)]
        public struct WaveInCaps
        {
            public short wMid;
            public short wPid;
            public int vDriverVersion;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string szPname;
            public int dwFormats;
            public short wChannels;
            public short wReserved1;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Auto)]
        public struct WaveOutCaps
        {
            public short wMid;
            public short wPid;
            public int vDriverVersion;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string szPname;
            public int dwFormats;
            public short wChannels;
            public short wReserved1;
            public int dwSupport;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct WaveFormatEx
        {
            public short wFormatTag;
            public short nChannels;
            public int nSamplesPerSec;
            public int nAvgBytesPerSec;
            public short nBlockAlign;
            public short wBitsPerSample;
            public short cbSize;
        }

        // A class, so a header is passed to the driver by address, and the pinned header the
        // driver holds until unprepare is the same object whose flags the caller reads.
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class WaveHdr
        {
            public IntPtr lpData;
            public int dwBufferLength;
            public int dwBytesRecorded;
            public IntPtr dwUser;
            public int dwFlags;
            public int dwLoops;
            public IntPtr lpNext;
            public IntPtr reserved;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MmTime
        {
            public TimeFormat wType;
            public int u;
            public int pad;

            /// <summary>The union's value read as milliseconds (when wType asks for them).</summary>
            public int ms
            {
                get => u;
                set => u = value;
            }
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Auto)]
        public struct AcmFormatChoose
        {
            public int cbStruct;
            public int fdwStyle;
            public IntPtr hwndOwner;
            public IntPtr pwfx;
            public int cbwfx;
            public string pszTitle;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 48)]
            public string szFormatTag;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string szFormat;
            public string pszName;
            public int cchName;
            public int fdwEnum;
            public IntPtr pwfxEnum;
            public IntPtr hInstance;
            public string pszTemplateName;
            public IntPtr lCustData;
            public IntPtr pfnHook;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct AcmStreamHeader
        {
            public int cbStruct;
            public int fdwStatus;
            public IntPtr dwUser;
            public IntPtr pbSrc;
            public int cbSrcLength;
            public int cbSrcLengthUsed;
            public IntPtr dwSrcUser;
            public IntPtr pbDst;
            public int cbDstLength;
            public int cbDstLengthUsed;
            public IntPtr dwDstUser;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
            public int[] dwReservedDriver;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Auto)]
        public struct AcmFormatTagDetails
        {
            public int cbStruct;
            public int dwFormatTagIndex;
            public int dwFormatTag;
            public int cbFormatSize;
            public int fdwSupport;
            public int cStandardFormats;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 48)]
            public string szFormatTag;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Auto)]
        public struct AcmFormatDetails
        {
            public int cbStruct;
            public int dwFormatIndex;
            public int dwFormatTag;
            public int fdwSupport;
            public IntPtr pwfx;
            public int cbwfx;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string szFormat;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Auto)]
        public struct AcmDriverDetails
        {
            public int cbStruct;
            public int fccType;
            public int fccComp;
            public short wMid;
            public short wPid;
            public int vdwACM;
            public int vdwDriver;
            public int fdwSupport;
            public int cFormatTags;
            public int cFilterTags;
            public IntPtr hicon;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string szShortName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string szLongName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szCopyright;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string szLicensing;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
            public string szFeatures;
        }
    }
}
