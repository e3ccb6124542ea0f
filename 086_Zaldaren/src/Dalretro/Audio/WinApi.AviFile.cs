using System;
using System.Runtime.InteropServices;

namespace Dalretro.Audio
{
    /// <summary>
    /// The AVIFile functions (avifil32.dll, vfw.h) that AviReader reads an AVI file's audio stream
    /// with, and the MMIO message and seek codes its I/O procedure answers (MmioHelper's).
    /// </summary>
    internal sealed partial class WinApi
    {
        /// <summary>The stream type of audio streams: the FOURCC 'auds'.</summary>
        public const int streamtypeAUDIO = 0x73647561;

        public const int MMIOM_READ = MmioHelper.MMIOM_READ;
        public const int MMIOM_SEEK = MmioHelper.MMIOM_SEEK;
        public const int MMIOM_OPEN = MmioHelper.MMIOM_OPEN;
        public const int MMIOM_CLOSE = MmioHelper.MMIOM_CLOSE;

        public const int SEEK_SET = MmioHelper.SEEK_SET;
        public const int SEEK_CUR = MmioHelper.SEEK_CUR;
        public const int SEEK_END = MmioHelper.SEEK_END;

        [DllImport("avifil32.dll")]
        public static extern void AVIFileInit();

        [DllImport("avifil32.dll")]
        public static extern void AVIFileExit();

        [DllImport("avifil32.dll", CharSet = CharSet.Unicode, EntryPoint = "AVIFileOpenW")]
        public static extern int AVIFileOpen(ref IntPtr ppfile, string szFile, int uMode, int pclsidHandler);

        [DllImport("avifil32.dll")]
        public static extern int AVIFileRelease(IntPtr pfile);

        [DllImport("avifil32.dll")]
        public static extern int AVIFileGetStream(IntPtr pfile, out IntPtr ppavi, int fccType, int lParam);

        [DllImport("avifil32.dll")]
        public static extern int AVIStreamReadFormat(IntPtr pavi, int lPos, IntPtr lpFormat, ref int lpcbFormat);

        [DllImport("avifil32.dll")]
        public static extern int AVIStreamRead(IntPtr pavi, int lStart, int lSamples, IntPtr lpBuffer, int cbBuffer, ref int plBytes, ref int plSamples);

        [DllImport("avifil32.dll")]
        public static extern int AVIStreamLength(IntPtr pavi);

        [DllImport("avifil32.dll")]
        public static extern int AVIStreamSampleToTime(IntPtr pavi, int lSample);

        [DllImport("avifil32.dll")]
        public static extern int AVIStreamTimeToSample(IntPtr pavi, int lTime);
    }
}
