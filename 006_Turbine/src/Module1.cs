// Stand-in for the native entry points of the Turbine video encoder engine that TVE4 calls; the
// engine (native code, linked into the original wrapper) is not available. Every call that reports
// a result reports the engine as missing, the licence key check always refuses, and there is no
// settings block. Only llStrCopyMaxW, a plain string copy, does its work.
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    /// <summary>
    /// The code every engine call answers with.
    /// </summary>
    private const int EngineNotAvailable = -1;

    private static readonly Dictionary<int, System.IntPtr> EngineMessages = new Dictionary<int, System.IntPtr>();

    private static readonly System.IntPtr EmptyText = Marshal.StringToHGlobalUni(string.Empty);

    // Releases the encoder (mode 1 frees it): there is none to release.
    internal static void cf(EncoderClass* encoder, int mode) { }

    internal static ushort* ee(EncoderClass* encoder) => (ushort*)EmptyText;
    internal static void ed(EncoderClass* encoder, ushort* binDirectory) { }
    internal static int ez(EncoderClass* encoder, ushort* fileName) => EngineNotAvailable;
    internal static int fd(EncoderClass* encoder, ushort* outputFileName, ulong frameTimeMs, uint jpegQuality) => EngineNotAvailable;
    internal static int fe(EncoderClass* encoder, ushort* outputFileName, ulong frameTimeMs, uint jpegQuality) => EngineNotAvailable;
    internal static int fa(EncoderClass* encoder) => EngineNotAvailable;
    internal static int eh(EncoderClass* encoder, ushort* fileName, ushort* referenceFileName, uint mask) => EngineNotAvailable;
    internal static int ea(EncoderClass* encoder, ushort* referenceFileName) => EngineNotAvailable;
    internal static int ei(EncoderClass* encoder, ushort* fileName) => EngineNotAvailable;
    internal static int em(EncoderClass* encoder, ushort* fileName) => EngineNotAvailable;
    internal static int en(EncoderClass* encoder) => EngineNotAvailable;

    // Metadata and cue points: 0 (and a negative index) are the engine's failures.
    internal static int ej(EncoderClass* encoder, ushort* name, ushort* value, int replace) => 0;
    internal static int ek(EncoderClass* encoder, ulong timeMs, ushort* name, ushort* type) => EngineNotAvailable;
    internal static int el(EncoderClass* encoder, uint cuePointIndex, ushort* name, ushort* value) => 0;

    internal static int et(EncoderClass* encoder, ushort* fileName, ulong beginMs, ulong endMs, int isLastSequence, int encodeVideo, int encodeAudio) => EngineNotAvailable;
    internal static int eu(EncoderClass* encoder, ushort* fileName, ulong beginMs, ulong endMs, int isLastSequence, int encodeVideo, int encodeAudio) => EngineNotAvailable;
    internal static int er(EncoderClass* encoder, ushort* audioFileName, ulong beginMs) => EngineNotAvailable;
    internal static int es(EncoderClass* encoder, int durationUs, ushort* imageFileName) => EngineNotAvailable;
    internal static int ev(EncoderClass* encoder) => EngineNotAvailable;
    internal static int ew(EncoderClass* encoder) => 0;
    internal static void ex(EncoderClass* encoder) { }
    internal static int ey(EncoderClass* encoder) => EngineNotAvailable;
    internal static void ef(EncoderClass* encoder, int transport) { }

    // The licence key check: never passes.
    internal static int eq(EncoderClass* encoder, int key1, int key2) => 0;

    internal static AudioVideoEncoderClass.avsettings* eg(EncoderClass* encoder) => null;
    internal static int ff(ushort* deInterlace) => 0;
    internal static ushort* fg(int deInterlace) => (ushort*)EmptyText;
    internal static int fh(ushort* motionEstimation) => 0;
    internal static ushort* fi(int motionEstimation) => (ushort*)EmptyText;
    internal static void fj(ushort* videoMethod, AudioVideoEncoderClass.avsettings* settings) { }
    internal static ushort* fk(AudioVideoEncoderClass.avsettings* settings) => (ushort*)EmptyText;

    /// <summary>
    /// The message for an error code, as a native wide string that stays valid.
    /// </summary>
    internal static ushort* ep(int error)
    {
        lock (EngineMessages)
        {
            if (!EngineMessages.TryGetValue(error, out var message))
            {
                message = Marshal.StringToHGlobalUni("The Turbine video encoder engine is not available (error " + error + ").");
                EngineMessages.Add(error, message);
            }

            return (ushort*)message;
        }
    }

    /// <summary>
    /// Copies source into destination, at most max - 1 characters, and ends it with a 0.
    /// </summary>
    internal static void llStrCopyMaxW(ushort* destination, ushort* source, int max)
    {
        var i = 0;
        for (; i < max - 1 && source[i] != 0; i++)
        {
            destination[i] = source[i];
        }

        destination[i] = 0;
    }
}
