using System;
using System.Runtime.InteropServices;
using Zaldaren.Audio.Design;

namespace Zaldaren.Audio.Interop;

/// <summary>
/// P/Invoke declarations of the winmm wave-in/wave-out API that the editor's player and recorder use.
/// </summary>
public static class WinMmWrapper
{
    public const int MMSYSERR_NOERROR = 0;
    public const int WHDR_DONE = 0x00000001;
    public const int TIME_SAMPLES = 0x0002;

    private const string mmdll = "winmm.dll";

    [StructLayout(LayoutKind.Sequential)]
    public sealed class WaveFormat
    {
        public WaveFormat(int samplespersecond, int bits, int channels)
        {
            wFormatTag = 1;
            nChannels = (short)channels;
            nSamplesPerSec = samplespersecond;
            wBitsPerSample = (short)bits;
            cbSize = 0;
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

    /// <summary>WAVEHDR: copied to and from the unmanaged header the device reads.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WaveHdr
    {
        public IntPtr lpData;
        public uint dwBufferLength;
        public uint dwBytesRecorded;
        public IntPtr dwUser;
        public uint dwFlags;
        public uint dwLoops;
        public IntPtr lpNext;
        public IntPtr reserved;

        public static int SizeOf() => Marshal.SizeOf(typeof(WaveHdr));

        public static WaveHdr Unmarshal(IntPtr ptr) => (WaveHdr)Marshal.PtrToStructure(ptr, typeof(WaveHdr));

        public void DoMarshal(IntPtr ptr) => Marshal.StructureToPtr(this, ptr, false);
    }

    /// <summary>MMTIME read as a sample count (TIME_SAMPLES).</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct MmTime
    {
        public uint wType;
        public uint sample;
        public uint pad;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct WaveOutCaps
    {
        public short wMid;
        public short wPid;
        public int vDriverVersion;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szPname;
        public uint dwFormats;
        public short wChannels;
        public short wReserved1;
        public uint dwSupport;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct WaveInCaps
    {
        public short wMid;
        public short wPid;
        public int vDriverVersion;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szPname;
        public uint dwFormats;
        public short wChannels;
        public short wReserved1;
    }

    public static IntPtr CoTaskMemAlloc(nuint size) => Marshal.AllocCoTaskMem((int)size);

    public static void CoTaskMemFree(IntPtr ptr) => Marshal.FreeCoTaskMem(ptr);

    /// <summary>Logs a nonzero result code and returns false, so callers only branch on the result.</summary>
    public static bool Try(int error)
    {
        if (error == MMSYSERR_NOERROR)
            return true;
        AudioLog.LogMessage("winmm error " + error);
        return false;
    }

    [DllImport(mmdll)] public static extern int waveOutGetNumDevs();
    [DllImport(mmdll, CharSet = CharSet.Auto)] public static extern int waveOutGetDevCaps(int uDeviceID, out WaveOutCaps pwoc, int cbwoc);
    [DllImport(mmdll)] public static extern int waveOutOpen(out IntPtr hWaveOut, IntPtr uDeviceID, WaveFormat lpFormat, IntPtr dwCallback, IntPtr dwInstance, int dwFlags);
    [DllImport(mmdll)] public static extern int waveOutClose(IntPtr hWaveOut);
    [DllImport(mmdll)] public static extern int waveOutReset(IntPtr hWaveOut);
    [DllImport(mmdll)] public static extern int waveOutBreakLoop(IntPtr hWaveOut);
    [DllImport(mmdll)] public static extern int waveOutPrepareHeader(IntPtr hWaveOut, IntPtr lpWaveOutHdr, int uSize);
    [DllImport(mmdll)] public static extern int waveOutUnprepareHeader(IntPtr hWaveOut, IntPtr lpWaveOutHdr, int uSize);
    [DllImport(mmdll)] public static extern int waveOutWrite(IntPtr hWaveOut, IntPtr lpWaveOutHdr, int uSize);
    [DllImport(mmdll)] public static extern int waveOutGetPosition(IntPtr hWaveOut, ref MmTime lpInfo, int uSize);
    [DllImport(mmdll)] public static extern int waveInGetNumDevs();
    [DllImport(mmdll, CharSet = CharSet.Auto)] public static extern int waveInGetDevCaps(IntPtr uDeviceID, out WaveInCaps pwic, int cbwic);
    [DllImport(mmdll)] public static extern int waveInOpen(out IntPtr phwi, IntPtr uDeviceID, WaveFormat lpFormat, IntPtr dwCallback, IntPtr dwInstance, int dwFlags);
    [DllImport(mmdll)] public static extern int waveInClose(IntPtr hwi);
    [DllImport(mmdll)] public static extern int waveInReset(IntPtr hwi);
    [DllImport(mmdll)] public static extern int waveInStart(IntPtr hwi);
    [DllImport(mmdll)] public static extern int waveInStop(IntPtr hwi);
    [DllImport(mmdll)] public static extern int waveInPrepareHeader(IntPtr hwi, IntPtr pwh, int cbwh);
    [DllImport(mmdll)] public static extern int waveInUnprepareHeader(IntPtr hwi, IntPtr pwh, int cbwh);
    [DllImport(mmdll)] public static extern int waveInAddBuffer(IntPtr hwi, IntPtr pwh, int cbwh);
    [DllImport(mmdll)] public static extern int waveInGetPosition(IntPtr hwi, ref MmTime pmmt, int cbmmt);
}
