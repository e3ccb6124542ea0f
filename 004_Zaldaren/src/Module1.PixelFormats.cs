/*
 * Converts between GDI+ PixelFormat values and AVPixelFormat values through chains of ternary
 * helpers. Each helper tests a few formats and hands the rest to the next one, so the entry points
 * differ only in where they join the chain and what they do with Undefined. Bitmap and BitmapData
 * objects are kept reachable from native structs by storing a GCHandle as a 32-bit int in the
 * struct's first four bytes. A Pin call must come first, Get may follow any number of times, and
 * Unpin frees the handle and zeroes the slot. The rest converts durations to and from sample
 * counts at 48000 per second, reads two-int size structs, and copies, fills, allocates and
 * releases arrays of 4-byte Pin pointers through memmove_s, new and delete.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Zaldaren;
using Zaldaren.Replay.Platform;
using Zaldaren.Replay.Platform.Metronome;

internal partial class Module1
{
    /// <summary>
    /// Takes the pointer and does nothing with it; the pointed-to ImageBits is left as it was.
    /// </summary>
    internal static unsafe void ResetImageBits(ImageBits* bits)
    {
    }

    /// <summary>
    /// Allocates a normal GCHandle for the bitmap, which keeps it alive without fixing its address,
    /// and writes the handle's value, narrowed to int, into result's first four bytes. Each call
    /// makes a new handle, so pinning the same bitmap twice needs two UnpinBitmap calls.
    /// </summary>
    internal static unsafe BitmapHandle* PinBitmap(BitmapHandle* result, Bitmap bitmap)
    {
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(bitmap));
        *(int*)result = handle.ToInt32();
        return result;
    }

    /// <summary>
    /// Turns the stored int back into a GCHandle, frees it, then zeroes the slot. A second unpin or
    /// a later GetPinnedBitmap on that slot then passes IntPtr.Zero to GCHandle.FromIntPtr, which
    /// throws rather than reaching a freed handle.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void UnpinBitmap(BitmapHandle* handle)
    {
        GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)(void*)handle));
        gCHandle.Free();
        *(int*)(void*)handle = 0;
    }

    /// <summary>
    /// Resolves the stored int to its GCHandle and casts Target to Bitmap. This is valid only
    /// between PinBitmap and UnpinBitmap on the same slot, and the cast throws if the slot holds a
    /// handle to another type, such as a BitmapData.
    /// </summary>
    internal static unsafe Bitmap GetPinnedBitmap(BitmapHandle* handle)
    {
        GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)(void*)handle));
        return (Bitmap)gCHandle.Target;
    }

    /// <summary>
    /// Same scheme as PinBitmap, for BitmapData: a fresh handle on each call, with its value
    /// narrowed to int in result's first four bytes.
    /// </summary>
    internal static unsafe BitmapDataHandle* PinBitmapData(BitmapDataHandle* result, BitmapData data)
    {
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(data));
        *(int*)result = handle.ToInt32();
        return result;
    }

    /// <summary>
    /// Frees the BitmapData handle and zeroes the slot, mirroring UnpinBitmap.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void UnpinBitmapData(BitmapDataHandle* handle)
    {
        GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)(void*)handle));
        gCHandle.Free();
        *(int*)(void*)handle = 0;
    }

    /// <summary>
    /// Casts the handle target back to BitmapData; call it only while the slot holds a live handle
    /// from PinBitmapData.
    /// </summary>
    internal static unsafe BitmapData GetPinnedBitmapData(BitmapDataHandle* handle)
    {
        GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)(void*)handle));
        return (BitmapData)gCHandle.Target;
    }

    /// <summary>
    /// Does exactly the same lookup and cast as GetPinnedBitmapData.
    /// </summary>
    internal static unsafe BitmapData ReadPinnedBitmapData(BitmapDataHandle* handle)
    {
        GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)(void*)handle));
        return (BitmapData)gCHandle.Target;
    }

    /// <summary>
    /// Forwards to ToAVPixelFormatWithFallback, so the result is never AV_PIX_FMT_NONE.
    /// </summary>
    internal static AVPixelFormat ToAVPixelFormat(PixelFormat from)
    {
        return ToAVPixelFormatWithFallback(from);
    }

    /// <summary>
    /// Maps YUYV422 and UYVY422 to Undefined before the shared chain in ToPixelFormatCore. For
    /// example, AV_PIX_FMT_BGR24 passes both tests, and Core returns Format24bppRgb.
    /// </summary>
    internal static PixelFormat ToPixelFormatWithFallback(AVPixelFormat from)
    {
        return AVPixelFormat.AV_PIX_FMT_YUYV422 == from ? PixelFormat.Undefined : (AVPixelFormat.AV_PIX_FMT_UYVY422 == from ? PixelFormat.Undefined : ToPixelFormatCore(from));
    }

    /// <summary>
    /// Maps Undefined to YUYV422, Format32bppArgb to BGRA and Format32bppRgb to BGR0, and sends the
    /// rest through ToAVPixelFormatRgb24. Because Undefined is caught here, the GRAY8 branch in
    /// ToAVPixelFormatRgb24 is not reached from this method.
    /// </summary>
    internal static AVPixelFormat ToAVPixelFormatWithFallback(PixelFormat from)
    {
        AVPixelFormat format = PixelFormat.Undefined == from ? AVPixelFormat.AV_PIX_FMT_YUYV422 : (PixelFormat.Format32bppArgb == from ? AVPixelFormat.AV_PIX_FMT_BGRA : (PixelFormat.Format32bppRgb == from ? AVPixelFormat.AV_PIX_FMT_BGR0 : ToAVPixelFormatRgb24(from)));
        // Any format the chain leaves at NONE is replaced here. For example, Format16bppArgb1555
        // maps to NONE in ToAVPixelFormatGray16 and ends as BGRA; so does a format no helper
        // lists, such as Format8bppIndexed.
        if (format == AVPixelFormat.AV_PIX_FMT_NONE)
        {
            format = (from != PixelFormat.Format16bppGrayScale) ? AVPixelFormat.AV_PIX_FMT_BGRA : AVPixelFormat.AV_PIX_FMT_YUYV422;
        }
        return format;
    }

    /// <summary>
    /// Gives the same result as ToPixelFormatWithFallback for every input.
    /// </summary>
    internal static PixelFormat ToPixelFormatChecked(AVPixelFormat from)
    {
        return AVPixelFormat.AV_PIX_FMT_YUYV422 == from ? PixelFormat.Undefined : (AVPixelFormat.AV_PIX_FMT_UYVY422 == from ? PixelFormat.Undefined : ToPixelFormatCore(from));
    }

    /// <summary>
    /// Also identical to ToPixelFormatWithFallback.
    /// </summary>
    internal static PixelFormat ToPixelFormatSafe(AVPixelFormat from)
    {
        return AVPixelFormat.AV_PIX_FMT_YUYV422 == from ? PixelFormat.Undefined : (AVPixelFormat.AV_PIX_FMT_UYVY422 == from ? PixelFormat.Undefined : ToPixelFormatCore(from));
    }

    /// <summary>
    /// Tests only UYVY422 first. YUYV422 then goes into ToPixelFormatCore, matches none of its
    /// helpers, and ends as Undefined, so every result still matches ToPixelFormatWithFallback.
    /// </summary>
    internal static PixelFormat ToPixelFormatSkipUndefined(AVPixelFormat from)
    {
        return AVPixelFormat.AV_PIX_FMT_UYVY422 == from ? PixelFormat.Undefined : ToPixelFormatCore(from);
    }

    /// <summary>
    /// Head of the reverse chain. BGRA, BGR0 and BGR24 become the 32bpp ARGB, 32bpp RGB and 24bpp
    /// RGB formats, YUV420P becomes Undefined, and anything else goes on to ToPixelFormatRgb16.
    /// Each later helper drops the earlier tests, so joining the chain lower skips those cases.
    /// </summary>
    internal static PixelFormat ToPixelFormatCore(AVPixelFormat from)
    {
        return AVPixelFormat.AV_PIX_FMT_YUV420P == from ? PixelFormat.Undefined : (AVPixelFormat.AV_PIX_FMT_BGRA == from ? PixelFormat.Format32bppArgb : (AVPixelFormat.AV_PIX_FMT_BGR0 == from ? PixelFormat.Format32bppRgb : (AVPixelFormat.AV_PIX_FMT_BGR24 == from ? PixelFormat.Format24bppRgb : ToPixelFormatRgb16(from))));
    }

    /// <summary>
    /// Starts after the YUV420P test. YUV420P then falls through every helper to Undefined anyway,
    /// so the results match ToPixelFormatCore.
    /// </summary>
    internal static PixelFormat ToPixelFormatArgbRgb(AVPixelFormat from)
    {
        return AVPixelFormat.AV_PIX_FMT_BGRA == from ? PixelFormat.Format32bppArgb : (AVPixelFormat.AV_PIX_FMT_BGR0 == from ? PixelFormat.Format32bppRgb : (AVPixelFormat.AV_PIX_FMT_BGR24 == from ? PixelFormat.Format24bppRgb : ToPixelFormatRgb16(from)));
    }

    /// <summary>
    /// Omits the BGRA test, so AV_PIX_FMT_BGRA falls through to Undefined rather than
    /// Format32bppArgb.
    /// </summary>
    internal static PixelFormat ToPixelFormatRgbOnly(AVPixelFormat from)
    {
        return AVPixelFormat.AV_PIX_FMT_BGR0 == from ? PixelFormat.Format32bppRgb : ((AVPixelFormat.AV_PIX_FMT_BGR24 == from) ? PixelFormat.Format24bppRgb : ToPixelFormatRgb16(from));
    }

    /// <summary>
    /// Maps only BGR24 itself and defers everything else to ToPixelFormatRgb16.
    /// </summary>
    internal static PixelFormat ToPixelFormatRgb24(AVPixelFormat from)
    {
        return AVPixelFormat.AV_PIX_FMT_BGR24 == from ? PixelFormat.Format24bppRgb : ToPixelFormatRgb16(from);
    }

    /// <summary>
    /// GRAY8 and BGR8 become Undefined, and BGR555LE and BGR565LE become the two 16bpp RGB formats.
    /// The rest go to ToPixelFormatGray16.
    /// </summary>
    internal static PixelFormat ToPixelFormatRgb16(AVPixelFormat from)
    {
        return AVPixelFormat.AV_PIX_FMT_GRAY8 == from ? PixelFormat.Undefined : (AVPixelFormat.AV_PIX_FMT_BGR8 == from ? PixelFormat.Undefined : (AVPixelFormat.AV_PIX_FMT_BGR555LE == from ? PixelFormat.Format16bppRgb555 : (AVPixelFormat.AV_PIX_FMT_BGR565LE == from ? PixelFormat.Format16bppRgb565 : ToPixelFormatGray16(from))));
    }

    /// <summary>
    /// Same as ToPixelFormatRgb16 minus the GRAY8 test; GRAY8 still ends as Undefined by falling
    /// through.
    /// </summary>
    internal static PixelFormat ToPixelFormatRgb16Undefined(AVPixelFormat from)
    {
        return AVPixelFormat.AV_PIX_FMT_BGR8 == from ? PixelFormat.Undefined : (AVPixelFormat.AV_PIX_FMT_BGR555LE == from ? PixelFormat.Format16bppRgb555 : (AVPixelFormat.AV_PIX_FMT_BGR565LE == from ? PixelFormat.Format16bppRgb565 : ToPixelFormatGray16(from)));
    }

    /// <summary>
    /// Starts at the 555 and 565 tests; BGR8 and GRAY8 fall through to Undefined.
    /// </summary>
    internal static PixelFormat ToPixelFormatRgb16Only(AVPixelFormat from)
    {
        return AVPixelFormat.AV_PIX_FMT_BGR555LE == from ? PixelFormat.Format16bppRgb555 : (AVPixelFormat.AV_PIX_FMT_BGR565LE == from ? PixelFormat.Format16bppRgb565 : ToPixelFormatGray16(from));
    }

    /// <summary>
    /// Maps only BGR565LE itself; BGR555LE now falls through to Undefined.
    /// </summary>
    internal static PixelFormat ToPixelFormatRgb565(AVPixelFormat from)
    {
        return AVPixelFormat.AV_PIX_FMT_BGR565LE == from ? PixelFormat.Format16bppRgb565 : ToPixelFormatGray16(from);
    }

    /// <summary>
    /// Tail of the reverse chain. GRAY16LE gives Format16bppGrayScale, BGR48LE gives 48bpp and
    /// BGRA64LE gives 64bpp ARGB. AV_PIX_FMT_NONE gives Format16bppArgb1555, the inverse of
    /// ToAVPixelFormatGray16 sending Argb1555 to NONE, and every other value gives Undefined.
    /// </summary>
    internal static PixelFormat ToPixelFormatGray16(AVPixelFormat from)
    {
        return AVPixelFormat.AV_PIX_FMT_GRAY16LE == from ? PixelFormat.Format16bppGrayScale : ((AVPixelFormat.AV_PIX_FMT_NONE == from) ? PixelFormat.Format16bppArgb1555 : (AVPixelFormat.AV_PIX_FMT_BGR444LE == from ? PixelFormat.Undefined : (AVPixelFormat.AV_PIX_FMT_BGR48LE == from ? PixelFormat.Format48bppRgb : ((AVPixelFormat.AV_PIX_FMT_BGRA64LE != from) ? PixelFormat.Undefined : PixelFormat.Format64bppArgb))));
    }

    /// <summary>
    /// Like ToPixelFormatGray16 without the GRAY16LE test, so GRAY16LE yields Undefined here.
    /// </summary>
    internal static PixelFormat ToPixelFormatArgb1555(AVPixelFormat from)
    {
        return (AVPixelFormat.AV_PIX_FMT_NONE == from) ? PixelFormat.Format16bppArgb1555 : (AVPixelFormat.AV_PIX_FMT_BGR444LE == from ? PixelFormat.Undefined : (AVPixelFormat.AV_PIX_FMT_BGR48LE == from ? PixelFormat.Format48bppRgb : ((AVPixelFormat.AV_PIX_FMT_BGRA64LE != from) ? PixelFormat.Undefined : PixelFormat.Format64bppArgb)));
    }

    /// <summary>
    /// Unlike ToPixelFormatArgb1555, AV_PIX_FMT_NONE yields Undefined; only BGR48LE and BGRA64LE
    /// map to defined formats.
    /// </summary>
    internal static PixelFormat ToPixelFormatUndefinedAlt(AVPixelFormat from)
    {
        return AVPixelFormat.AV_PIX_FMT_BGR444LE == from ? PixelFormat.Undefined : ((AVPixelFormat.AV_PIX_FMT_NONE == from) ? PixelFormat.Undefined : ((AVPixelFormat.AV_PIX_FMT_BGR48LE != from) ? ((AVPixelFormat.AV_PIX_FMT_BGRA64LE != from) ? PixelFormat.Undefined : PixelFormat.Format64bppArgb) : PixelFormat.Format48bppRgb));
    }

    /// <summary>
    /// Only BGR48LE and BGRA64LE map to defined formats; NONE and everything else give Undefined.
    /// </summary>
    internal static PixelFormat ToPixelFormatRgb48(AVPixelFormat from)
    {
        return (AVPixelFormat.AV_PIX_FMT_NONE == from) ? PixelFormat.Undefined : ((AVPixelFormat.AV_PIX_FMT_BGR48LE != from) ? ((AVPixelFormat.AV_PIX_FMT_BGRA64LE != from) ? PixelFormat.Undefined : PixelFormat.Format64bppArgb) : PixelFormat.Format48bppRgb);
    }

    /// <summary>
    /// Identical to ToPixelFormatRgb48.
    /// </summary>
    internal static PixelFormat ToPixelFormatRgb48Alt(AVPixelFormat from)
    {
        return (AVPixelFormat.AV_PIX_FMT_NONE == from) ? PixelFormat.Undefined : ((AVPixelFormat.AV_PIX_FMT_BGR48LE != from) ? ((AVPixelFormat.AV_PIX_FMT_BGRA64LE != from) ? PixelFormat.Undefined : PixelFormat.Format64bppArgb) : PixelFormat.Format48bppRgb);
    }

    /// <summary>
    /// Maps BGR48LE to 48bpp and BGRA64LE to 64bpp ARGB, and all else to Undefined.
    /// </summary>
    internal static PixelFormat ToPixelFormatRgb48Only(AVPixelFormat from)
    {
        return AVPixelFormat.AV_PIX_FMT_BGR48LE == from ? PixelFormat.Format48bppRgb : ((AVPixelFormat.AV_PIX_FMT_BGRA64LE != from) ? PixelFormat.Undefined : PixelFormat.Format64bppArgb);
    }

    /// <summary>
    /// Maps only BGRA64LE; even BGR48LE gives Undefined.
    /// </summary>
    internal static PixelFormat ToPixelFormat64Argb(AVPixelFormat from)
    {
        return (AVPixelFormat.AV_PIX_FMT_BGRA64LE != from) ? PixelFormat.Undefined : PixelFormat.Format64bppArgb;
    }

    /// <summary>
    /// Returns Undefined whatever the input.
    /// </summary>
    internal static PixelFormat ToPixelFormatUndefinedA(AVPixelFormat from)
    {
        return PixelFormat.Undefined;
    }

    /// <summary>
    /// Same as ToPixelFormatUndefinedA.
    /// </summary>
    internal static PixelFormat ToPixelFormatUndefinedB(AVPixelFormat from)
    {
        return PixelFormat.Undefined;
    }

    /// <summary>
    /// First step of ToAVPixelFormatWithFallback without the NONE replacement, so unlisted formats
    /// such as Format16bppArgb1555 return NONE.
    /// </summary>
    internal static AVPixelFormat ToAVPixelFormatUndefined(PixelFormat from)
    {
        return PixelFormat.Undefined == from ? AVPixelFormat.AV_PIX_FMT_YUYV422 : (PixelFormat.Format32bppArgb == from ? AVPixelFormat.AV_PIX_FMT_BGRA : (PixelFormat.Format32bppRgb == from ? AVPixelFormat.AV_PIX_FMT_BGR0 : ToAVPixelFormatRgb24(from)));
    }

    /// <summary>
    /// Identical to ToAVPixelFormatUndefined.
    /// </summary>
    internal static AVPixelFormat ToAVPixelFormatUndefinedAlt(PixelFormat from)
    {
        return PixelFormat.Undefined == from ? AVPixelFormat.AV_PIX_FMT_YUYV422 : (PixelFormat.Format32bppArgb == from ? AVPixelFormat.AV_PIX_FMT_BGRA : (PixelFormat.Format32bppRgb == from ? AVPixelFormat.AV_PIX_FMT_BGR0 : ToAVPixelFormatRgb24(from)));
    }

    /// <summary>
    /// Like ToAVPixelFormatUndefined, but Undefined maps to UYVY422.
    /// </summary>
    internal static AVPixelFormat ToAVPixelFormatUndefined17(PixelFormat from)
    {
        return PixelFormat.Undefined == from ? AVPixelFormat.AV_PIX_FMT_UYVY422 : (PixelFormat.Format32bppArgb == from ? AVPixelFormat.AV_PIX_FMT_BGRA : (PixelFormat.Format32bppRgb == from ? AVPixelFormat.AV_PIX_FMT_BGR0 : ToAVPixelFormatRgb24(from)));
    }

    /// <summary>
    /// Like ToAVPixelFormatUndefined, but Undefined maps to YUV420P.
    /// </summary>
    internal static AVPixelFormat ToAVPixelFormatUndefined0(PixelFormat from)
    {
        return PixelFormat.Undefined == from ? AVPixelFormat.AV_PIX_FMT_YUV420P : (PixelFormat.Format32bppArgb == from ? AVPixelFormat.AV_PIX_FMT_BGRA : (PixelFormat.Format32bppRgb == from ? AVPixelFormat.AV_PIX_FMT_BGR0 : ToAVPixelFormatRgb24(from)));
    }

    /// <summary>
    /// Has no Undefined test, so Undefined reaches ToAVPixelFormatRgb24 and becomes GRAY8.
    /// </summary>
    internal static AVPixelFormat ToAVPixelFormatArgb(PixelFormat from)
    {
        return PixelFormat.Format32bppArgb == from ? AVPixelFormat.AV_PIX_FMT_BGRA : (PixelFormat.Format32bppRgb == from ? AVPixelFormat.AV_PIX_FMT_BGR0 : ToAVPixelFormatRgb24(from));
    }

    /// <summary>
    /// Omits the Format32bppArgb test; that format falls through every helper to NONE.
    /// </summary>
    internal static AVPixelFormat ToAVPixelFormatRgb(PixelFormat from)
    {
        return PixelFormat.Format32bppRgb == from ? AVPixelFormat.AV_PIX_FMT_BGR0 : ToAVPixelFormatRgb24(from);
    }

    /// <summary>
    /// Format24bppRgb gives BGR24, Undefined gives GRAY8 and the two 16bpp RGB formats give
    /// BGR555LE and BGR565LE. The rest go to ToAVPixelFormatGray16.
    /// </summary>
    internal static AVPixelFormat ToAVPixelFormatRgb24(PixelFormat from)
    {
        return PixelFormat.Format24bppRgb == from ? AVPixelFormat.AV_PIX_FMT_BGR24 : ((PixelFormat.Undefined == from) ? AVPixelFormat.AV_PIX_FMT_GRAY8 : ((PixelFormat.Format16bppRgb555 == from) ? AVPixelFormat.AV_PIX_FMT_BGR555LE : ((PixelFormat.Format16bppRgb565 == from) ? AVPixelFormat.AV_PIX_FMT_BGR565LE : ToAVPixelFormatGray16(from))));
    }

    /// <summary>
    /// Skips the 24bpp test, so Format24bppRgb ends as NONE.
    /// </summary>
    internal static AVPixelFormat ToAVPixelFormatRgb555Undefined(PixelFormat from)
    {
        return PixelFormat.Undefined == from ? AVPixelFormat.AV_PIX_FMT_GRAY8 : ((PixelFormat.Format16bppRgb555 == from) ? AVPixelFormat.AV_PIX_FMT_BGR555LE : ((PixelFormat.Format16bppRgb565 == from) ? AVPixelFormat.AV_PIX_FMT_BGR565LE : ToAVPixelFormatGray16(from)));
    }

    /// <summary>
    /// Same as ToAVPixelFormatRgb555Undefined except Undefined gives BGR8 instead of GRAY8.
    /// </summary>
    internal static AVPixelFormat ToAVPixelFormatRgb555Alt(PixelFormat from)
    {
        return PixelFormat.Undefined == from ? AVPixelFormat.AV_PIX_FMT_BGR8 : ((PixelFormat.Format16bppRgb555 == from) ? AVPixelFormat.AV_PIX_FMT_BGR555LE : ((PixelFormat.Format16bppRgb565 == from) ? AVPixelFormat.AV_PIX_FMT_BGR565LE : ToAVPixelFormatGray16(from)));
    }

    /// <summary>
    /// No Undefined test here, so Undefined reaches ToAVPixelFormatGray16 and becomes BGR444LE.
    /// </summary>
    internal static AVPixelFormat ToAVPixelFormatRgb555(PixelFormat from)
    {
        return PixelFormat.Format16bppRgb555 == from ? AVPixelFormat.AV_PIX_FMT_BGR555LE : ((PixelFormat.Format16bppRgb565 == from) ? AVPixelFormat.AV_PIX_FMT_BGR565LE : ToAVPixelFormatGray16(from));
    }

    /// <summary>
    /// Maps only Format16bppRgb565; Format16bppRgb555 falls through to NONE.
    /// </summary>
    internal static AVPixelFormat ToAVPixelFormatRgb565(PixelFormat from)
    {
        return PixelFormat.Format16bppRgb565 == from ? AVPixelFormat.AV_PIX_FMT_BGR565LE : ToAVPixelFormatGray16(from);
    }

    /// <summary>
    /// Tail of the forward chain. GrayScale gives GRAY16LE, 48bpp gives BGR48LE, 64bpp ARGB gives
    /// BGRA64LE and Undefined gives BGR444LE. Argb1555 and every unlisted format give NONE.
    /// </summary>
    internal static AVPixelFormat ToAVPixelFormatGray16(PixelFormat from)
    {
        return PixelFormat.Format16bppGrayScale == from ? AVPixelFormat.AV_PIX_FMT_GRAY16LE : ((PixelFormat.Format16bppArgb1555 == from) ? AVPixelFormat.AV_PIX_FMT_NONE : ((PixelFormat.Undefined == from) ? AVPixelFormat.AV_PIX_FMT_BGR444LE : ((PixelFormat.Format48bppRgb != from) ? ((PixelFormat.Format64bppArgb != from) ? AVPixelFormat.AV_PIX_FMT_NONE : AVPixelFormat.AV_PIX_FMT_BGRA64LE) : AVPixelFormat.AV_PIX_FMT_BGR48LE)));
    }

    /// <summary>
    /// Same as ToAVPixelFormatGray16 minus the grayscale test; Format16bppGrayScale gives NONE.
    /// </summary>
    internal static AVPixelFormat ToAVPixelFormatArgb1555(PixelFormat from)
    {
        return (PixelFormat.Format16bppArgb1555 == from) ? AVPixelFormat.AV_PIX_FMT_NONE : ((PixelFormat.Undefined == from) ? AVPixelFormat.AV_PIX_FMT_BGR444LE : ((PixelFormat.Format48bppRgb != from) ? (PixelFormat.Format64bppArgb != from ? AVPixelFormat.AV_PIX_FMT_NONE : AVPixelFormat.AV_PIX_FMT_BGRA64LE) : AVPixelFormat.AV_PIX_FMT_BGR48LE));
    }

    /// <summary>
    /// Undefined gives BGR444LE; only the 48bpp and 64bpp formats map to anything else, and all
    /// others give NONE.
    /// </summary>
    internal static AVPixelFormat ToAVPixelFormatRgb48(PixelFormat from)
    {
        return PixelFormat.Undefined == from ? AVPixelFormat.AV_PIX_FMT_BGR444LE : ((PixelFormat.Format48bppRgb != from) ? ((PixelFormat.Format64bppArgb != from) ? AVPixelFormat.AV_PIX_FMT_NONE : AVPixelFormat.AV_PIX_FMT_BGRA64LE) : AVPixelFormat.AV_PIX_FMT_BGR48LE);
    }

    /// <summary>
    /// Like ToAVPixelFormatRgb48, but Undefined gives NONE.
    /// </summary>
    internal static AVPixelFormat ToAVPixelFormatRgb48Undefined(PixelFormat from)
    {
        return PixelFormat.Undefined == from ? AVPixelFormat.AV_PIX_FMT_NONE : ((PixelFormat.Format48bppRgb != from) ? ((PixelFormat.Format64bppArgb != from) ? AVPixelFormat.AV_PIX_FMT_NONE : AVPixelFormat.AV_PIX_FMT_BGRA64LE) : AVPixelFormat.AV_PIX_FMT_BGR48LE);
    }

    /// <summary>
    /// Identical to ToAVPixelFormatRgb48Undefined.
    /// </summary>
    internal static AVPixelFormat ToAVPixelFormatRgb48Alt(PixelFormat from)
    {
        return PixelFormat.Undefined == from ? AVPixelFormat.AV_PIX_FMT_NONE : ((PixelFormat.Format48bppRgb != from) ? ((PixelFormat.Format64bppArgb != from) ? AVPixelFormat.AV_PIX_FMT_NONE : AVPixelFormat.AV_PIX_FMT_BGRA64LE) : AVPixelFormat.AV_PIX_FMT_BGR48LE);
    }

    /// <summary>
    /// Maps only the 48bpp and 64bpp ARGB formats; everything else gives NONE.
    /// </summary>
    internal static AVPixelFormat ToAVPixelFormat64Argb(PixelFormat from)
    {
        return (PixelFormat.Format48bppRgb != from) ? ((PixelFormat.Format64bppArgb != from) ? AVPixelFormat.AV_PIX_FMT_NONE : AVPixelFormat.AV_PIX_FMT_BGRA64LE) : AVPixelFormat.AV_PIX_FMT_BGR48LE;
    }

    /// <summary>
    /// Maps only Format64bppArgb; Format48bppRgb gives NONE.
    /// </summary>
    internal static AVPixelFormat ToAVPixelFormat64ArgbAlt(PixelFormat from)
    {
        return (PixelFormat.Format64bppArgb != from) ? AVPixelFormat.AV_PIX_FMT_NONE : AVPixelFormat.AV_PIX_FMT_BGRA64LE;
    }

    /// <summary>
    /// Returns NONE whatever the input.
    /// </summary>
    internal static AVPixelFormat ToAVPixelFormatNone(PixelFormat from)
    {
        return AVPixelFormat.AV_PIX_FMT_NONE;
    }

    /// <summary>
    /// Same as ToAVPixelFormatNone.
    /// </summary>
    internal static AVPixelFormat ToAVPixelFormatNoneAlt(PixelFormat from)
    {
        return AVPixelFormat.AV_PIX_FMT_NONE;
    }

    /// <summary>
    /// Calls enr on the start of the block, then calls enp on consecutive 8-byte slots starting at
    /// byte 12.
    /// </summary>
    internal static unsafe VertexBlock* InitializeVertexBlock(VertexBlock* result)
    {
        enr((D3DXVECTOR3*)result);
        void* vector = (void*)((nint)result + 12);
        // The do-while runs for remaining = 2, 1 and 0 and stops at -1, so enp is called three
        // times, at offsets 12, 20 and 28.
        int remaining = 2;
        do
        {
            enp((D3DXVECTOR2*)vector);
            vector = (void*)((nint)vector + 8);
            remaining--;
        }
        while (remaining >= 0);
        return result;
    }

    /// <summary>
    /// Returns the pointer to the smaller value. On a tie, or when a NaN makes the comparison
    /// false, it returns _Left.
    /// </summary>
    internal static unsafe float* MinFloatRef(float* _Left, float* _Right)
    {
        return *_Right < *_Left ? _Right : _Left;
    }

    /// <summary>
    /// Returns _Left unless *_Left &lt; *_Right, so ties and NaN comparisons also keep _Left.
    /// </summary>
    internal static unsafe float* MaxFloatRef(float* _Left, float* _Right)
    {
        return !(*_Left < *_Right) ? _Left : _Right;
    }

    /// <summary>
    /// Multiplies the duration's seconds by 48000 and casts the product to int; for example, 0.5 s
    /// gives 24000 and 1/3 s gives 16000.
    /// </summary>
    internal static int ToSampleCount(RationalTime duration)
    {
        Rational sampleRate = (Rational)48000;
        return (int)(duration.TotalSeconds * sampleRate);
    }

    /// <summary>
    /// Inverse of ToSampleCount: divides the count by 48000 as a Rational, so 24000 gives 1/2 s and
    /// 1 gives 1/48000 s.
    /// </summary>
    internal static RationalTime FromSampleCount(int bufferCount)
    {
        Rational value = (Rational)bufferCount;
        Rational sampleRate = (Rational)48000;
        return RationalTime.FromSeconds(value / sampleRate);
    }

    /// <summary>
    /// Reads the width from bytes 0–3 and the height from bytes 4–7 of the struct.
    /// </summary>
    internal static unsafe Size ToSize(tagSIZE* from)
    {
        return new Size(*(int*)(void*)from, *(int*)(void*)((nint)from + 4));
    }

    /// <summary>
    /// Ignores the GUID and returns NONE for any value.
    /// </summary>
    internal static AVPixelFormat GetNoFormat(_GUID from)
    {
        return AVPixelFormat.AV_PIX_FMT_NONE;
    }

    /// <summary>
    /// Reads the first four bytes as an address and passes it to delete; the struct's own slot
    /// keeps the old value.
    /// </summary>
    internal static unsafe void DeleteRawBuffer(std.RawBuffer* buffer)
    {
        delete((void*)*(int*)buffer);
    }

    /// <summary>
    /// Same as DeleteRawBuffer, for std.Buffer.
    /// </summary>
    internal static unsafe void DeleteBuffer(std.Buffer* buffer)
    {
        delete((void*)*(int*)buffer);
    }

    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    internal static unsafe std.NativeBlockSwapper* GetAllocator(std.NativeBlockSwapper* allocator)
    {
        return allocator;
    }

    /// <summary>
    /// Ignores other and returns allocator, so no state is copied.
    /// </summary>
    [SpecialName]
    internal static unsafe std.NativeBlockSwapper* AssignAllocator(std.NativeBlockSwapper* allocator, std.NativeBlockSwapper* other)
    {
        return allocator;
    }

    /// <summary>
    /// Passes the array to delete; allocator and count are not used.
    /// </summary>
    internal static unsafe void DeallocatePins(std.NativeBlockSwapper* allocator, Pin** _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    internal static unsafe std.Buffer* AllocateBuffer(std.Buffer* result, std.NativeBlockSwapper* _Al)
    {
        void* memory = @new(4u);
        std._Aux_cont* container;
        std._Aux_cont* placement = (std._Aux_cont*)memory;
        bool constructed = false;
        // constructed becomes true only after the store, so the finally block releases the block
        // only if an exception escapes between the allocation and that point.
        try
        {
            if (memory != null)
            {
                *(int*)memory = (int)result;
                container = (std._Aux_cont*)memory;
            }
            else
            {
                container = null;
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)placement, memory);
            }
        }
        *(int*)result = (int)container;
        return result;
    }

    /// <summary>
    /// Returns the same fixed constant for any allocator.
    /// </summary>
    internal static unsafe uint GetMaxAllocationSize(std.NativeBlockSwapper* allocator)
    {
        return 1073741823u;
    }

    /// <summary>
    /// Zeroes the first four bytes and returns the same pointer.
    /// </summary>
    internal static unsafe std.ContainerCursor* ResetContainerCursor(std.ContainerCursor* result)
    {
        *(int*)result = 0;
        return result;
    }

    /// <summary>
    /// Same as ResetContainerCursor, for ContainerHandle.
    /// </summary>
    internal static unsafe std.ContainerHandle* ResetContainerHandle(std.ContainerHandle* result)
    {
        *(int*)result = 0;
        return result;
    }

    /// <summary>
    /// Treats each element as 4 bytes. For example, a 12-byte range gives count 3, moves 12 bytes
    /// to _Dest and returns _Dest + 12, one past the last element written.
    /// </summary>
    internal static unsafe Pin** CopyPinsForward(Pin** _First, Pin** _Last, Pin** _Dest)
    {
        int count = (int)(((nint)_Last - (nint)_First) >> 2);
        int byteCount = count * 4;
        nint end = byteCount + (nint)_Dest;
        // An empty range copies nothing and returns _Dest. memmove_s copes with overlapping source
        // and destination.
        if (count > 0)
        {
            memmove_s((void*)_Dest, (uint)byteCount, (void*)_First, (uint)byteCount);
        }
        return (Pin**)end;
    }

    /// <summary>
    /// Does nothing; the range and allocator are ignored.
    /// </summary>
    internal static unsafe void DestroyPins(Pin** _First, Pin** _Last, std.NativeBlockSwapper* _Al)
    {
    }

    /// <summary>
    /// Copies the 4-byte value at _Val into _Count consecutive slots; a count of 0 writes nothing.
    /// </summary>
    internal static unsafe void FillPins(Pin** _First, uint _Count, Pin** _Val, std.NativeBlockSwapper* _Al)
    {
        uint remaining = _Count;
        void* current = (void*)_First;
        if (_Count > 0u)
        {
            do
            {
                *(int*)current = *(int*)_Val;
                remaining--;
                current = (void*)((nint)current + 4);
            }
            while (remaining > 0u);
        }
    }

    /// <summary>
    /// Writes *_Val into each 4-byte slot from _First up to _Last. The loop stops only on exact
    /// equality, so _Last must be _First plus a multiple of 4 bytes.
    /// </summary>
    internal static unsafe void FillPinRange(Pin** _First, Pin** _Last, Pin** _Val)
    {
        Pin** current = _First;
        if ((nint)_First != (nint)_Last)
        {
            do
            {
                *(int*)current = *(int*)_Val;
                current = (Pin**)((nint)current + 4);
            }
            while ((nint)current != (nint)_Last);
        }
    }

    /// <summary>
    /// Places the copied range so that it ends at _Dest and returns its start. For example, 3
    /// elements are moved to _Dest - 12, which is returned; an empty range returns _Dest.
    /// </summary>
    internal static unsafe Pin** CopyPinsBackward(Pin** _First, Pin** _Last, Pin** _Dest)
    {
        int count = (int)(((nint)_Last - (nint)_First) >> 2);
        int byteCount = count * 4;
        Pin** start = (Pin**)((nint)_Dest - byteCount);
        if (count > 0)
        {
            memmove_s((void*)start, (uint)byteCount, (void*)_First, (uint)byteCount);
        }
        return start;
    }

    /// <summary>
    /// Returns result unchanged; _Right is not used.
    /// </summary>
    internal static unsafe std.AllocatorResult* GetByteRef(std.AllocatorResult* result, std.NativeBlockSwapper* _Right)
    {
        return result;
    }
}
