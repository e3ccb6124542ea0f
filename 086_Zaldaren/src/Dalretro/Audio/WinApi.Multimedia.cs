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
            public int dwComponentType;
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
            public int cbStruct;
            public int dwControlID;
            public int cChannels;
            public IntPtr dummyUnionName;
            public int cbDetails;
            public IntPtr paDetails;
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

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct WaveHdr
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
            public int wType;
            public int u;
            public int pad;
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
