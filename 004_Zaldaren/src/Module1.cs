/*
 * Translates Direct3D surface format codes into GDI+ PixelFormat values and into FFmpeg
 * AVPixelFormat values, and adds small COM, reference-count and native-array helpers. Each
 * translation is a chain: a method tests one or more codes and hands anything else to the next
 * method, ending in a default. Every suffix of each chain is also exposed as its own method,
 * paired with getters that return the single code or result it tests. The rest forwards to
 * teardown helpers, checks HRESULTs, shares _bstr_t data by bumping a count at byte offset 8, and
 * fills, moves or frees arrays of VideoRenderer pointers treated as 4-byte slots, in the shape of
 * standard-library allocator and iterator-tag helpers.
 */
using System;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;
using Zaldaren.Replay.Platform;
using HRESULT = System.Int32;

internal partial class Module1
{
    /// <summary>
    /// Entry point of the GDI+ chain; code 50 is caught here and yields Undefined, and everything
    /// else goes through ToGdiFormat27OrFallback. Example: 23 is not 50, then not 27 or 24, then
    /// matches 23 and returns Format16bppRgb565.
    /// </summary>
    internal static PixelFormat ToGdiPixelFormat(_D3DFORMAT from)
    {
        return (_D3DFORMAT)50 == from ? PixelFormat.Undefined : Module1.ToGdiFormat27OrFallback(from);
    }

    /// <summary>
    /// Returns the code that ToGdiPixelFormat tests before entering the chain.
    /// </summary>
    internal static _D3DFORMAT NullD3DFormatCode()
    {
        return (_D3DFORMAT)50;
    }

    internal static PixelFormat UndefinedGdiPixelFormat()
    {
        return PixelFormat.Undefined;
    }

    /// <summary>
    /// First link after the 50 test: 27 yields Undefined, 24 Format16bppRgb555, 23
    /// Format16bppRgb565, 81 Format16bppGrayScale, and other codes go to ToGdiArgb1555OrFallback.
    /// The 24/23/81 steps repeat ToGdi555OrFallback inline, so the two methods differ only in the
    /// explicit 27 test.
    /// </summary>
    internal static PixelFormat ToGdiFormat27OrFallback(_D3DFORMAT from)
    {
        PixelFormat format27;
        if ((_D3DFORMAT)27 == from)
        {
            // Leaving out this branch would not change the result: 27 would fall to
            // ToGdiArgb1555OrFallback, which returns 0, the value of PixelFormat.Undefined.
            format27 = PixelFormat.Undefined;
        }
        else
        {
            PixelFormat format24;
            if ((_D3DFORMAT)24 == from)
            {
                format24 = PixelFormat.Format16bppRgb555;
            }
            else
            {
                PixelFormat format23;
                if ((_D3DFORMAT)23 == from)
                {
                    format23 = PixelFormat.Format16bppRgb565;
                }
                else
                {
                    PixelFormat format81;
                    if ((_D3DFORMAT)81 == from)
                    {
                        format81 = PixelFormat.Format16bppGrayScale;
                    }
                    else
                    {
                        format81 = Module1.ToGdiArgb1555OrFallback(from);
                    }
                    format23 = format81;
                }
                format24 = format23;
            }
            format27 = format24;
        }
        return format27;
    }

    /// <summary>
    /// Returns the code that ToGdiFormat27OrFallback tests first.
    /// </summary>
    internal static _D3DFORMAT Format27Code()
    {
        return (_D3DFORMAT)27;
    }

    internal static PixelFormat DefaultGdiPixelFormat()
    {
        return PixelFormat.Undefined;
    }

    /// <summary>
    /// Same mapping as ToGdiFormat27OrFallback minus the 27 test; 27 reaches the end of
    /// ToGdiArgb1555OrFallback and still comes back as 0, i.e. Undefined.
    /// </summary>
    internal static PixelFormat ToGdi555OrFallback(_D3DFORMAT from)
    {
        PixelFormat format24;
        if ((_D3DFORMAT)24 == from)
        {
            format24 = PixelFormat.Format16bppRgb555;
        }
        else
        {
            PixelFormat format23;
            if ((_D3DFORMAT)23 == from)
            {
                format23 = PixelFormat.Format16bppRgb565;
            }
            else
            {
                PixelFormat format81;
                if ((_D3DFORMAT)81 == from)
                {
                    format81 = PixelFormat.Format16bppGrayScale;
                }
                else
                {
                    format81 = Module1.ToGdiArgb1555OrFallback(from);
                }
                format23 = format81;
            }
            format24 = format23;
        }
        return format24;
    }

    /// <summary>
    /// Key and result getters below return the code one chain link tests and the value it produces
    /// for that code.
    /// </summary>
    internal static _D3DFORMAT Format24Code()
    {
        return (_D3DFORMAT)24;
    }

    internal static PixelFormat Gdi555PixelFormat()
    {
        return PixelFormat.Format16bppRgb555;
    }

    /// <summary>
    /// Suffix of the chain starting at 23: 23 gives Format16bppRgb565, 81 gives
    /// Format16bppGrayScale, others go to ToGdiArgb1555OrFallback.
    /// </summary>
    internal static PixelFormat ToGdi565OrFallback(_D3DFORMAT from)
    {
        PixelFormat format23;
        if ((_D3DFORMAT)23 == from)
        {
            format23 = PixelFormat.Format16bppRgb565;
        }
        else
        {
            PixelFormat format81;
            if ((_D3DFORMAT)81 == from)
            {
                format81 = PixelFormat.Format16bppGrayScale;
            }
            else
            {
                format81 = Module1.ToGdiArgb1555OrFallback(from);
            }
            format23 = format81;
        }
        return format23;
    }

    internal static _D3DFORMAT Format23Code()
    {
        return (_D3DFORMAT)23;
    }

    internal static PixelFormat Gdi565PixelFormat()
    {
        return PixelFormat.Format16bppRgb565;
    }

    /// <summary>
    /// Shortest 16-bit link: only 81 is mapped here, to Format16bppGrayScale.
    /// </summary>
    internal static PixelFormat ToGdiGrayOrFallback(_D3DFORMAT from)
    {
        PixelFormat format81;
        if ((_D3DFORMAT)81 == from)
        {
            format81 = PixelFormat.Format16bppGrayScale;
        }
        else
        {
            format81 = Module1.ToGdiArgb1555OrFallback(from);
        }
        return format81;
    }

    internal static _D3DFORMAT Format81Code()
    {
        return (_D3DFORMAT)81;
    }

    internal static PixelFormat GdiGrayPixelFormat()
    {
        return PixelFormat.Format16bppGrayScale;
    }

    /// <summary>
    /// Last link of the GDI+ chain. 25 gives Format16bppArgb1555; 26, 35 and 31 give Undefined; 0
    /// gives Format48bppRgb; any other code gives 0. Since PixelFormat.Undefined is 0, the explicit
    /// 26/35/31 branches return the same value an unknown code would, e.g. 99 ends as 0.
    /// </summary>
    internal static PixelFormat ToGdiArgb1555OrFallback(_D3DFORMAT from)
    {
        PixelFormat format25;
        if ((_D3DFORMAT)25 == from)
        {
            format25 = PixelFormat.Format16bppArgb1555;
        }
        else
        {
            PixelFormat format26;
            if ((_D3DFORMAT)26 == from)
            {
                format26 = PixelFormat.Undefined;
            }
            else
            {
                PixelFormat format35;
                if ((_D3DFORMAT)35 == from)
                {
                    format35 = PixelFormat.Undefined;
                }
                else
                {
                    PixelFormat format31;
                    if ((_D3DFORMAT)31 == from)
                    {
                        format31 = PixelFormat.Undefined;
                    }
                    else
                    {
                        PixelFormat cDefaultSurfaceFormat_;
                        // The test is written as "not zero": every non-zero code reaching here
                        // gets 0 and only code 0 gets the 48-bit format.
                        if ((_D3DFORMAT)0 != from)
                        {
                            cDefaultSurfaceFormat_ = 0;
                        }
                        else
                        {
                            cDefaultSurfaceFormat_ = Module1.Gdi48bppRgbPixelFormat();
                        }
                        format31 = cDefaultSurfaceFormat_;
                    }
                    format35 = format31;
                }
                format26 = format35;
            }
            format25 = format26;
        }
        return format25;
    }

    internal static _D3DFORMAT Format25Code()
    {
        return (_D3DFORMAT)25;
    }

    internal static PixelFormat GdiArgb1555PixelFormat()
    {
        return PixelFormat.Format16bppArgb1555;
    }

    /// <summary>
    /// Suffix of ToGdiArgb1555OrFallback without the 25 test; results for 26, 35, 31, 0 and unknown
    /// codes are the same as there.
    /// </summary>
    internal static PixelFormat ToGdiFormat26OrFallback(_D3DFORMAT from)
    {
        PixelFormat format26;
        if ((_D3DFORMAT)26 == from)
        {
            format26 = PixelFormat.Undefined;
        }
        else
        {
            PixelFormat format35;
            if ((_D3DFORMAT)35 == from)
            {
                format35 = PixelFormat.Undefined;
            }
            else
            {
                PixelFormat format31;
                if ((_D3DFORMAT)31 == from)
                {
                    format31 = PixelFormat.Undefined;
                }
                else
                {
                    PixelFormat cDefaultSurfaceFormat_;
                    if ((_D3DFORMAT)0 != from)
                    {
                        cDefaultSurfaceFormat_ = 0;
                    }
                    else
                    {
                        cDefaultSurfaceFormat_ = Module1.Gdi48bppRgbPixelFormat();
                    }
                    format31 = cDefaultSurfaceFormat_;
                }
                format35 = format31;
            }
            format26 = format35;
        }
        return format26;
    }

    internal static _D3DFORMAT Format26Code()
    {
        return (_D3DFORMAT)26;
    }

    internal static PixelFormat DefaultGdiFormat26()
    {
        return PixelFormat.Undefined;
    }

    /// <summary>
    /// Suffix starting at 35; 35 and 31 give Undefined, 0 gives Format48bppRgb, others 0.
    /// </summary>
    internal static PixelFormat ToGdiFormat35OrFallback(_D3DFORMAT from)
    {
        PixelFormat format35;
        if ((_D3DFORMAT)35 == from)
        {
            format35 = PixelFormat.Undefined;
        }
        else
        {
            PixelFormat format31;
            if ((_D3DFORMAT)31 == from)
            {
                format31 = PixelFormat.Undefined;
            }
            else
            {
                PixelFormat cDefaultSurfaceFormat_;
                if ((_D3DFORMAT)0 != from)
                {
                    cDefaultSurfaceFormat_ = 0;
                }
                else
                {
                    cDefaultSurfaceFormat_ = Module1.Gdi48bppRgbPixelFormat();
                }
                format31 = cDefaultSurfaceFormat_;
            }
            format35 = format31;
        }
        return format35;
    }

    internal static _D3DFORMAT Format35Code()
    {
        return (_D3DFORMAT)35;
    }

    internal static PixelFormat DefaultGdiFormat35()
    {
        return PixelFormat.Undefined;
    }

    /// <summary>
    /// Suffix starting at 31; same results as the tail of ToGdiFormat35OrFallback.
    /// </summary>
    internal static PixelFormat ToGdiFormat31OrFallback(_D3DFORMAT from)
    {
        PixelFormat format31;
        if ((_D3DFORMAT)31 == from)
        {
            format31 = PixelFormat.Undefined;
        }
        else
        {
            PixelFormat cDefaultSurfaceFormat_;
            if ((_D3DFORMAT)0 != from)
            {
                cDefaultSurfaceFormat_ = 0;
            }
            else
            {
                cDefaultSurfaceFormat_ = Module1.Gdi48bppRgbPixelFormat();
            }
            format31 = cDefaultSurfaceFormat_;
        }
        return format31;
    }

    internal static _D3DFORMAT Format31Code()
    {
        return (_D3DFORMAT)31;
    }

    internal static PixelFormat DefaultGdiFormat31()
    {
        return PixelFormat.Undefined;
    }

    /// <summary>
    /// Final test of the GDI+ chain on its own: 0 maps to Format48bppRgb, any other code to 0
    /// (Undefined).
    /// </summary>
    internal static PixelFormat ToGdiFormat0OrFallback(_D3DFORMAT from)
    {
        PixelFormat cDefaultSurfaceFormat_;
        if ((_D3DFORMAT)0 != from)
        {
            cDefaultSurfaceFormat_ = 0;
        }
        else
        {
            cDefaultSurfaceFormat_ = Module1.Gdi48bppRgbPixelFormat();
        }
        return cDefaultSurfaceFormat_;
    }

    internal static _D3DFORMAT Format0Code()
    {
        return (_D3DFORMAT)0;
    }

    internal static PixelFormat Gdi48bppRgbPixelFormat()
    {
        return PixelFormat.Format48bppRgb;
    }

    /// <summary>
    /// Same shape as ToGdiFormat0OrFallback but 0 maps to Format64bppArgb instead of
    /// Format48bppRgb; other codes give 0.
    /// </summary>
    internal static PixelFormat ToGdiFormat0OrFallbackAlt(_D3DFORMAT from)
    {
        PixelFormat cDefaultDepthFormat_;
        if ((_D3DFORMAT)0 != from)
        {
            cDefaultDepthFormat_ = 0;
        }
        else
        {
            cDefaultDepthFormat_ = Module1.Gdi64bppArgbPixelFormat();
        }
        return cDefaultDepthFormat_;
    }

    internal static _D3DFORMAT Format0AltCode()
    {
        return (_D3DFORMAT)0;
    }

    internal static PixelFormat Gdi64bppArgbPixelFormat()
    {
        return PixelFormat.Format64bppArgb;
    }

    /// <summary>
    /// Ignores its argument and returns Undefined for every code.
    /// </summary>
    internal static PixelFormat ToGdiUndefinedFormat(_D3DFORMAT from)
    {
        return PixelFormat.Undefined;
    }

    internal static _D3DFORMAT ZeroFormatCode()
    {
        return (_D3DFORMAT)0;
    }

    internal static PixelFormat ToGdiUndefinedFormatAlt(_D3DFORMAT from)
    {
        return PixelFormat.Undefined;
    }

    /// <summary>
    /// Entry point of the FFmpeg chain. The two large codes are tested first, then 0 yields
    /// AVPixelFormat 0; everything else goes to ToFFmpegFormat21OrFallback. Because 0 is caught
    /// here, the 0-to-0x44 branch at the end of the chain is reached only when a later link is
    /// called directly. Example: 22 passes all three tests, then ToFFmpegFormat21OrFallback returns
    /// 0x12a.
    /// </summary>
    internal static AVPixelFormat ToFFmpegPixelFormat(_D3DFORMAT from)
    {
        return (_D3DFORMAT)844715353 == from ? (AVPixelFormat)1 : ((_D3DFORMAT)1498831189 == from ? (AVPixelFormat)0x11 : ((_D3DFORMAT)0 == from ? (AVPixelFormat)0 : Module1.ToFFmpegFormat21OrFallback(from)));
    }

    internal static unsafe void ReserveSummaryBuffer(WaveformSummaryData.Summary* _First, WaveformSummaryData.Summary* _Last, PairSwapper* _Al)
    {
    }

    /// <summary>
    /// Body identical to ToFFmpegPixelFormat, so both return the same value for every code.
    /// </summary>
    internal static AVPixelFormat ToFFmpegPixelFormatAlt(_D3DFORMAT from)
    {
        return (_D3DFORMAT)844715353 == from ? (AVPixelFormat)1 : ((_D3DFORMAT)1498831189 == from ? (AVPixelFormat)0x11 : ((_D3DFORMAT)0 == from ? (AVPixelFormat)0 : Module1.ToFFmpegFormat21OrFallback(from)));
    }

    internal static unsafe std._Nonscalar_ptr_iterator_tag SummaryPointerIteratorTag(WaveformSummaryData.Summary** first, WaveformSummaryData.Summary** last)
    {
        std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
        return tag;
    }

    internal static unsafe void ReserveSummaryBufferTagged(WaveformSummaryData.Summary* _First, WaveformSummaryData.Summary* _Last, PairSwapper* _Al, std._Nonscalar_ptr_iterator_tag tag)
    {
    }

    internal static unsafe void ReleaseSummaryPointer(PairSwapper* allocator, WaveformSummaryData.Summary* _Ptr)
    {
    }

    /// <summary>
    /// Body also identical to ToFFmpegPixelFormat.
    /// </summary>
    internal static AVPixelFormat ToFFmpegFormatChainB(_D3DFORMAT from)
    {
        return (_D3DFORMAT)844715353 == from ? (AVPixelFormat)1 : ((_D3DFORMAT)1498831189 == from ? (AVPixelFormat)0x11 : ((_D3DFORMAT)0 == from ? (AVPixelFormat)0 : Module1.ToFFmpegFormat21OrFallback(from)));
    }

    internal static AVPixelFormat FFmpegFormat1Code()
    {
        return (AVPixelFormat)1;
    }

    /// <summary>
    /// Suffix of ToFFmpegPixelFormat without the first large-code test; 0 still maps to 0 here.
    /// </summary>
    internal static AVPixelFormat ToFFmpegFormat17OrFallback(_D3DFORMAT from)
    {
        return (_D3DFORMAT)1498831189 == from ? (AVPixelFormat)0x11 : ((_D3DFORMAT)0 == from ? (AVPixelFormat)0 : Module1.ToFFmpegFormat21OrFallback(from));
    }

    internal static AVPixelFormat FFmpegFormat17Code()
    {
        return (AVPixelFormat)0x11;
    }

    /// <summary>
    /// Only the zero test and the rest of the chain; 0 gives 0, others go to
    /// ToFFmpegFormat21OrFallback.
    /// </summary>
    internal static AVPixelFormat ToFFmpegFormat0OrFallback(_D3DFORMAT from)
    {
        return (_D3DFORMAT)0 == from ? (AVPixelFormat)0 : Module1.ToFFmpegFormat21OrFallback(from);
    }

    internal static AVPixelFormat FFmpegFormat0Code()
    {
        return (AVPixelFormat)0;
    }

    /// <summary>
    /// Second FFmpeg link: 21 gives 0x1e, 22 gives 0x12a, 20 gives 0x03, 50 gives 0x8, others go to
    /// ToFFmpegFormat27OrFallback. Code 50 gets a real value here while the GDI+ side returns
    /// Undefined for it.
    /// </summary>
    internal static AVPixelFormat ToFFmpegFormat21OrFallback(_D3DFORMAT from)
    {
        AVPixelFormat format21;
        if ((_D3DFORMAT)21 == from)
        {
            format21 = (AVPixelFormat)0x1e;
        }
        else
        {
            AVPixelFormat format22;
            if ((_D3DFORMAT)22 == from)
            {
                format22 = (AVPixelFormat)0x12a;
            }
            else
            {
                AVPixelFormat format20;
                if ((_D3DFORMAT)20 == from)
                {
                    format20 = (AVPixelFormat)0x03;
                }
                else
                {
                    AVPixelFormat format50;
                    if ((_D3DFORMAT)50 == from)
                    {
                        format50 = (AVPixelFormat)0x8;
                    }
                    else
                    {
                        format50 = Module1.ToFFmpegFormat27OrFallback(from);
                    }
                    format20 = format50;
                }
                format22 = format20;
            }
            format21 = format22;
        }
        return format21;
    }

    internal static AVPixelFormat FFmpegFormat30Code()
    {
        return (AVPixelFormat)0x1e;
    }

    /// <summary>
    /// Suffix starting at 22; identical results to ToFFmpegFormat21OrFallback for every code except
    /// 21, which falls through to -1.
    /// </summary>
    internal static AVPixelFormat ToFFmpegFormat22OrFallback(_D3DFORMAT from)
    {
        AVPixelFormat format22;
        if ((_D3DFORMAT)22 == from)
        {
            format22 = (AVPixelFormat)0x12a;
        }
        else
        {
            AVPixelFormat format20;
            if ((_D3DFORMAT)20 == from)
            {
                format20 = (AVPixelFormat)0x03;
            }
            else
            {
                AVPixelFormat format50;
                if ((_D3DFORMAT)50 == from)
                {
                    format50 = (AVPixelFormat)0x8;
                }
                else
                {
                    format50 = Module1.ToFFmpegFormat27OrFallback(from);
                }
                format20 = format50;
            }
            format22 = format20;
        }
        return format22;
    }

    internal static AVPixelFormat FFmpegFormat298Code()
    {
        return (AVPixelFormat)0x12a;
    }

    /// <summary>
    /// Suffix starting at 20; 20 gives 0x03, 50 gives 0x8, others continue to
    /// ToFFmpegFormat27OrFallback.
    /// </summary>
    internal static AVPixelFormat ToFFmpegFormat20OrFallback(_D3DFORMAT from)
    {
        AVPixelFormat format20;
        if ((_D3DFORMAT)20 == from)
        {
            format20 = (AVPixelFormat)0x03;
        }
        else
        {
            AVPixelFormat format50;
            if ((_D3DFORMAT)50 == from)
            {
                format50 = (AVPixelFormat)0x8;
            }
            else
            {
                format50 = Module1.ToFFmpegFormat27OrFallback(from);
            }
            format20 = format50;
        }
        return format20;
    }

    internal static AVPixelFormat FFmpegFormat3Code()
    {
        return (AVPixelFormat)0x03;
    }

    /// <summary>
    /// Single test for 50 before the third link.
    /// </summary>
    internal static AVPixelFormat ToFFmpegFormat50OrFallback(_D3DFORMAT from)
    {
        AVPixelFormat format50;
        if ((_D3DFORMAT)50 == from)
        {
            format50 = (AVPixelFormat)0x8;
        }
        else
        {
            format50 = Module1.ToFFmpegFormat27OrFallback(from);
        }
        return format50;
    }

    internal static AVPixelFormat FFmpegFormat8Code()
    {
        return (AVPixelFormat)0x8;
    }

    /// <summary>
    /// Third FFmpeg link, covering the same codes as the GDI+ 16-bit link: 27 gives 0x13, 24 gives
    /// 0x32, 23 gives 0x30, 81 gives 0x20, others go to ToFFmpegFormat25OrFallback. Unlike the GDI+
    /// chain, 27 gets a real value here.
    /// </summary>
    internal static AVPixelFormat ToFFmpegFormat27OrFallback(_D3DFORMAT from)
    {
        AVPixelFormat format27;
        if ((_D3DFORMAT)27 == from)
        {
            format27 = (AVPixelFormat)0x13;
        }
        else
        {
            AVPixelFormat format24;
            if ((_D3DFORMAT)24 == from)
            {
                format24 = (AVPixelFormat)0x32;
            }
            else
            {
                AVPixelFormat format23;
                if ((_D3DFORMAT)23 == from)
                {
                    format23 = (AVPixelFormat)0x30;
                }
                else
                {
                    AVPixelFormat format81;
                    if ((_D3DFORMAT)81 == from)
                    {
                        format81 = (AVPixelFormat)0x20;
                    }
                    else
                    {
                        format81 = Module1.ToFFmpegFormat25OrFallback(from);
                    }
                    format23 = format81;
                }
                format24 = format23;
            }
            format27 = format24;
        }
        return format27;
    }

    internal static AVPixelFormat FFmpegFormat19Code()
    {
        return (AVPixelFormat)0x13;
    }

    /// <summary>
    /// Suffix starting at 24; 27 is no longer matched and ends as -1.
    /// </summary>
    internal static AVPixelFormat ToFFmpegFormat24OrFallback(_D3DFORMAT from)
    {
        AVPixelFormat format24;
        if ((_D3DFORMAT)24 == from)
        {
            format24 = (AVPixelFormat)0x32;
        }
        else
        {
            AVPixelFormat format23;
            if ((_D3DFORMAT)23 == from)
            {
                format23 = (AVPixelFormat)0x30;
            }
            else
            {
                AVPixelFormat format81;
                if ((_D3DFORMAT)81 == from)
                {
                    format81 = (AVPixelFormat)0x20;
                }
                else
                {
                    format81 = Module1.ToFFmpegFormat25OrFallback(from);
                }
                format23 = format81;
            }
            format24 = format23;
        }
        return format24;
    }

    internal static AVPixelFormat FFmpegFormat50Code()
    {
        return (AVPixelFormat)0x32;
    }

    /// <summary>
    /// Suffix starting at 23.
    /// </summary>
    internal static AVPixelFormat ToFFmpegFormat23OrFallback(_D3DFORMAT from)
    {
        AVPixelFormat format23;
        if ((_D3DFORMAT)23 == from)
        {
            format23 = (AVPixelFormat)0x30;
        }
        else
        {
            AVPixelFormat format81;
            if ((_D3DFORMAT)81 == from)
            {
                format81 = (AVPixelFormat)0x20;
            }
            else
            {
                format81 = Module1.ToFFmpegFormat25OrFallback(from);
            }
            format23 = format81;
        }
        return format23;
    }

    internal static AVPixelFormat FFmpegFormat48Code()
    {
        return (AVPixelFormat)0x30;
    }

    /// <summary>
    /// Single test for 81, then the last link.
    /// </summary>
    internal static AVPixelFormat ToFFmpegFormat81OrFallback(_D3DFORMAT from)
    {
        AVPixelFormat format81;
        if ((_D3DFORMAT)81 == from)
        {
            format81 = (AVPixelFormat)0x20;
        }
        else
        {
            format81 = Module1.ToFFmpegFormat25OrFallback(from);
        }
        return format81;
    }

    internal static AVPixelFormat FFmpegFormat32Code()
    {
        return (AVPixelFormat)0x20;
    }

    /// <summary>
    /// Last FFmpeg link: 26 gives 0x40 and 0 gives 0x44; 25, 35, 31 and any unknown code give -1,
    /// the no-match result. Example: 99 fails every test and returns -1.
    /// </summary>
    internal static AVPixelFormat ToFFmpegFormat25OrFallback(_D3DFORMAT from)
    {
        AVPixelFormat format25;
        if ((_D3DFORMAT)25 == from)
        {
            format25 = (AVPixelFormat)(-1);
        }
        else
        {
            AVPixelFormat format26;
            if ((_D3DFORMAT)26 == from)
            {
                format26 = (AVPixelFormat)0x40;
            }
            else
            {
                AVPixelFormat format35;
                if ((_D3DFORMAT)35 == from)
                {
                    format35 = (AVPixelFormat)(-1);
                }
                else
                {
                    AVPixelFormat format31;
                    if ((_D3DFORMAT)31 == from)
                    {
                        format31 = (AVPixelFormat)(-1);
                    }
                    else
                    {
                        AVPixelFormat cDefaultAVFormat_;
                        // Inverted test as in the GDI+ chain: every non-zero code left here
                        // becomes -1.
                        if ((_D3DFORMAT)0 != from)
                        {
                            cDefaultAVFormat_ = (AVPixelFormat)(-1);
                        }
                        else
                        {
                            cDefaultAVFormat_ = (AVPixelFormat)0x44;
                        }
                        format31 = cDefaultAVFormat_;
                    }
                    format35 = format31;
                }
                format26 = format35;
            }
            format25 = format26;
        }
        return format25;
    }

    internal static AVPixelFormat FFmpegFormatMinusOneCode()
    {
        return (AVPixelFormat)(-1);
    }

    /// <summary>
    /// Suffix starting at 26; 26 gives 0x40, 0 gives 0x44, the rest -1.
    /// </summary>
    internal static AVPixelFormat ToFFmpegFormat26OrFallback(_D3DFORMAT from)
    {
        AVPixelFormat format26;
        if ((_D3DFORMAT)26 == from)
        {
            format26 = (AVPixelFormat)0x40;
        }
        else
        {
            AVPixelFormat format35;
            if ((_D3DFORMAT)35 == from)
            {
                format35 = (AVPixelFormat)(-1);
            }
            else
            {
                AVPixelFormat format31;
                if ((_D3DFORMAT)31 == from)
                {
                    format31 = (AVPixelFormat)(-1);
                }
                else
                {
                    AVPixelFormat cDefaultAVFormat_;
                    if ((_D3DFORMAT)0 != from)
                    {
                        cDefaultAVFormat_ = (AVPixelFormat)(-1);
                    }
                    else
                    {
                        cDefaultAVFormat_ = (AVPixelFormat)0x44;
                    }
                    format31 = cDefaultAVFormat_;
                }
                format35 = format31;
            }
            format26 = format35;
        }
        return format26;
    }

    internal static AVPixelFormat FFmpegFormat64Code()
    {
        return (AVPixelFormat)0x40;
    }

    /// <summary>
    /// Suffix starting at 35; only 0 escapes the -1 result, mapping to 0x44.
    /// </summary>
    internal static AVPixelFormat ToFFmpegFormat35OrFallback(_D3DFORMAT from)
    {
        AVPixelFormat format35;
        if ((_D3DFORMAT)35 == from)
        {
            format35 = (AVPixelFormat)(-1);
        }
        else
        {
            AVPixelFormat format31;
            if ((_D3DFORMAT)31 == from)
            {
                format31 = (AVPixelFormat)(-1);
            }
            else
            {
                AVPixelFormat cDefaultAVFormat_;
                if ((_D3DFORMAT)0 != from)
                {
                    cDefaultAVFormat_ = (AVPixelFormat)(-1);
                }
                else
                {
                    cDefaultAVFormat_ = (AVPixelFormat)0x44;
                }
                format31 = cDefaultAVFormat_;
            }
            format35 = format31;
        }
        return format35;
    }

    internal static AVPixelFormat FFmpegFormatMinusOneAltCode()
    {
        return (AVPixelFormat)(-1);
    }

    /// <summary>
    /// Suffix starting at 31; again only 0 maps to a value (0x44).
    /// </summary>
    internal static AVPixelFormat ToFFmpegFormat31OrFallback(_D3DFORMAT from)
    {
        AVPixelFormat format31;
        if ((_D3DFORMAT)31 == from)
        {
            format31 = (AVPixelFormat)(-1);
        }
        else
        {
            AVPixelFormat cDefaultAVFormat_;
            if ((_D3DFORMAT)0 != from)
            {
                cDefaultAVFormat_ = (AVPixelFormat)(-1);
            }
            else
            {
                cDefaultAVFormat_ = (AVPixelFormat)0x44;
            }
            format31 = cDefaultAVFormat_;
        }
        return format31;
    }

    internal static AVPixelFormat FFmpegFormatMinusOneAlt2Code()
    {
        return (AVPixelFormat)(-1);
    }

    /// <summary>
    /// Final zero test alone: 0 gives 0x44, every other code -1.
    /// </summary>
    internal static AVPixelFormat ToFFmpegFormat0OrFallbackB(_D3DFORMAT from)
    {
        AVPixelFormat cDefaultAVFormat_;
        if ((_D3DFORMAT)0 != from)
        {
            cDefaultAVFormat_ = (AVPixelFormat)(-1);
        }
        else
        {
            cDefaultAVFormat_ = (AVPixelFormat)0x44;
        }
        return cDefaultAVFormat_;
    }

    internal static AVPixelFormat FFmpegFormat68Code()
    {
        return (AVPixelFormat)0x44;
    }

    /// <summary>
    /// Separate one-step mapping not used by the chain: 0 gives 0x126, every other code -1.
    /// </summary>
    internal static AVPixelFormat ToFFmpegFormat294OrFallback(_D3DFORMAT from)
    {
        return (_D3DFORMAT)0 == from ? (AVPixelFormat)0x126 : (AVPixelFormat)(-1);
    }

    internal static AVPixelFormat FFmpegFormat294Code()
    {
        return (AVPixelFormat)0x126;
    }

    /// <summary>
    /// Ignores its argument and returns -1 for every code.
    /// </summary>
    internal static AVPixelFormat ToFFmpegFormatMinusOne(_D3DFORMAT from)
    {
        return (AVPixelFormat)(-1);
    }

    internal static AVPixelFormat FFmpegFormatMinusOneDefault()
    {
        return (AVPixelFormat)(-1);
    }

    internal static AVPixelFormat ToFFmpegFormatMinusOneFallback(_D3DFORMAT from)
    {
        return (AVPixelFormat)(-1);
    }

    internal static unsafe void ReleaseSummaryItem(WaveformSummaryData.Summary* _Ptr)
    {
    }

    /// <summary>
    /// Negative HRESULTs are failures and go to _com_issue_error; zero and positive success codes
    /// return without any action.
    /// </summary>
    internal static void ThrowIfComFailed(HRESULT hr)
    {
        if (hr < 0)
        {
            _com_issue_error(hr);
        }
    }

    /// <summary>
    /// Copies the single data word of the source _bstr_t into the target so both refer to the same
    /// data block, then raises that block's count. The word is read as a 32-bit integer and used as
    /// an address, so this depends on 4-byte pointers. Returns target so calls can be chained.
    /// </summary>
    internal static unsafe _bstr_t* AssignBstr(_bstr_t* target, _bstr_t* source)
    {
        Int32 data;
        data = *(Int32*)source;
        *(Int32*)target = data;
        // A zero word means the source holds no data, so there is no block to touch.
        if (data != 0)
        {
            // Byte offset 8 of the data block holds the count that AddRefBstrData also increments.
            InterlockedIncrement((Int32*)(data + 8));
        }
        return target;
    }

    internal static unsafe void ReleaseBstr(_bstr_t* bstr)
    {
        // The word is read as unsigned; a zero word is skipped so an empty _bstr_t is left
        // untouched.
        UInt32 data = (UInt32)(*(Int32*)bstr);
        if (data != 0u)
        {
            InterlockedIncrement((Int32*)(data + 8u));
        }
    }

    /// <summary>
    /// Increments the count at byte offset 8 of the data block and returns the count as read back
    /// after the increment.
    /// </summary>
    internal static unsafe UInt32 AddRefBstrData(_bstr_t.Data_t* data)
    {
        _bstr_t.Data_t* refCount;
        refCount = (_bstr_t.Data_t*)((byte*)data + 8);
        InterlockedIncrement((Int32*)refCount);
        return (UInt32)(*(Int32*)refCount);
    }

    internal static unsafe _variant_t* AssignVariant(_variant_t* target, _variant_t* varSrc)
    {
        // VariantInit runs first because VariantCopy clears its destination before copying; an
        // uninitialised target would otherwise be cleared from garbage.
        VariantInit((tagVARIANT*)target);
        Int32 num = VariantCopy((tagVARIANT*)target, (tagVARIANT*)varSrc);
        // A negative VariantCopy result is passed to _com_issue_error, so target is returned only
        // when the copy succeeded.
        if (num < 0)
        {
            _com_issue_error(num);
        }
        return target;
    }

    /// <summary>
    /// Two-step teardown: ejn runs on the whole object first, then eje on the clone_base part
    /// embedded at byte offset 40.
    /// </summary>
    internal static unsafe void DestroyExceptionDetail(boost.exception_detail.nv* detail)
    {
        Module1.ejn(detail);
        Module1.eje((boost.exception_detail.clone_base*)((byte*)detail + 40));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static Boolean CheckHResult(HRESULT hr)
    {
        if (hr < 0) //failed(hr)
        {
            if (hr != -2005530520) //0x88760868
            {
                Marshal.ThrowExceptionForHR(hr);
            }
            else
            {
                throw new DeviceLostException();
            }
        }
        // Only exactly 0 returns true; positive success codes such as 1 return false without
        // throwing.
        return hr == 0;
    }

    /// <summary>
    /// This and the other DestroyAtl methods only reinterpret the record pointer as a second record
    /// type and pass it to one helper; they add no logic of their own.
    /// </summary>
    internal static unsafe void DestroyAtlTg(AtlRecordTg* record)
    {
        Module1.ejr((AtlRecordTj*)record);
    }

    internal static unsafe void DestroyAtlTh(AtlRecordTh* record)
    {
        Module1.ejv((AtlRecordTl*)record);
    }

    internal static unsafe void DestroyAtlTi(AtlRecordTi* record)
    {
        Module1.ejz((AtlRecordTp*)record);
    }

    /// <summary>
    /// Returns a pointer to the smaller byte, not its value. Ties return _Left: with both bytes
    /// equal to 5 the strict less-than fails and _Left is chosen.
    /// </summary>
    internal static unsafe Byte* MinByte(Byte* _Left, Byte* _Right)
    {
        Byte* result;
        if (*_Right < *_Left)
        {
            result = _Right;
        }
        else
        {
            result = _Left;
        }
        return result;
    }

    /// <summary>
    /// Returns _Right only when it is strictly larger, so ties also return _Left; MinByte and
    /// MaxByte on equal values hand back the same pointer.
    /// </summary>
    internal static unsafe Byte* MaxByte(Byte* _Left, Byte* _Right)
    {
        Byte* result;
        if (*_Left < *_Right)
        {
            result = _Right;
        }
        else
        {
            result = _Left;
        }
        return result;
    }

    /// <summary>
    /// Same tie rule as MinByte for 16-bit values: equal values return _Left.
    /// </summary>
    internal static unsafe Int16* MinShort(Int16* _Left, Int16* _Right)
    {
        Int16* result;
        if (*_Right < *_Left)
        {
            result = _Right;
        }
        else
        {
            result = _Left;
        }
        return result;
    }

    /// <summary>
    /// Same tie rule as MaxByte for 16-bit values.
    /// </summary>
    internal static unsafe Int16* MaxShort(Int16* _Left, Int16* _Right)
    {
        Int16* result;
        if (*_Left < *_Right)
        {
            result = _Right;
        }
        else
        {
            result = _Left;
        }
        return result;
    }

    internal static unsafe void DestroyAtlUg(AtlRecordUg* record)
    {
        Module1.ent((AtlRecordUl*)record);
    }

    internal static unsafe void DestroyAtlUh(AtlRecordUh* record)
    {
        Module1.enx((AtlRecordUn*)record);
    }

    internal static unsafe void DestroyAtlUi(AtlRecordUi* record)
    {
        Module1.eob((AtlRecordUp*)record);
    }

    /// <summary>
    /// Tears the media type down with enl, then frees its memory only when bit 0 of flags is set.
    /// Example: flags 1 tears down and frees; flags 0 tears down and leaves the storage, as for an
    /// object not allocated with new. The pointer is returned either way, so after a free it must
    /// not be dereferenced.
    /// </summary>
    internal static unsafe void* DeleteMediaType(CMediaType* mediaType, UInt32 flags)
    {
        Module1.enl(mediaType);
        if ((flags & 1u) != 0u)
        {
            delete((void*)mediaType);
        }
        return (void*)mediaType;
    }

    internal static unsafe void DestroyAtlVm(AtlRecordVm* record)
    {
        Module1.eog((AtlRecordVq*)record);
    }

    /// <summary>
    /// Writes one byte at byte offset 460 inside the renderer; this offset is tied to
    /// VideoRenderer's native layout and must change if that layout changes.
    /// </summary>
    internal static unsafe void SetVideoRendererFlag(VideoRenderer* renderer, [MarshalAs(UnmanagedType.U1)] Boolean value)
    {
        *(Boolean*)((Byte*)renderer + 460) = value;
    }

    internal static unsafe void DestroyAtlVn(AtlRecordVn* record)
    {
        Module1.eok((AtlRecordWa*)record);
    }

    internal static unsafe void DestroyAtlVo(AtlRecordVo* record)
    {
        Module1.eos((AtlRecordWd*)record);
    }

    internal static unsafe void DestroyAtlVp(AtlRecordVp* record)
    {
        Module1.eow((AtlRecordWf*)record);
    }

    /// <summary>
    /// Frees the block whose address is stored in the holder's first word; the holder itself is
    /// neither freed nor cleared, so that word is left pointing at freed memory.
    /// </summary>
    internal static unsafe void DeleteWj(DeletableHolderJ* holder)
    {
        delete(*(void**)holder);
    }

    /// <summary>
    /// Same as DeleteWj for an AuxContHolder, whose first word AllocateAuxCont fills.
    /// </summary>
    internal static unsafe void DeleteWt(AuxContHolder* holder)
    {
        delete(*(void**)holder);
    }

    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    internal static unsafe NativeValue* IdentityAllocator(NativeValue* value)
    {
        return value;
    }

    /// <summary>
    /// Returns the first argument; the second is not read.
    /// </summary>
    internal static unsafe NativeValue* IdentityAllocatorPair(NativeValue* first, NativeValue* second)
    {
        return first;
    }

    internal static unsafe AuxContHolder* AllocateAuxCont(AuxContHolder* holder, NativeValue* _Al)
    {
        void* memory = @new(4u);
        std._Aux_cont* auxCont;
        bool constructed = false;
        try
        {
            if (memory != null)
            {
                *(AuxContHolder**)memory = holder;
                auxCont = (std._Aux_cont*)memory;
            }
            else
            {
                auxCont = null;
            }
            constructed = true;
        }
        finally
        {
            // If anything throws before constructed is set, the block is freed here so it does not
            // leak; on the normal path it stays owned by holder.
            if (!constructed)
            {
                delete(memory, memory);
            }
        }
        *(std._Aux_cont**)holder = auxCont;
        return holder;
    }

    /// <summary>
    /// Frees the array block; count and allocator are not used.
    /// </summary>
    internal static unsafe void FreeVideoRendererArray(NativeValue* allocator, VideoRenderer** _Ptr, UInt32 count)
    {
        delete((void*)_Ptr);
    }

    internal static unsafe UInt32 MaxAllocationSize(NativeValue* allocator)
    {
        // 0x3FFFFFFF elements of 4 bytes each is 0xFFFFFFFC bytes, the largest multiple of 4 that
        // fits in a UInt32.
        return 0x3FFFFFFF;
    }

    /// <summary>
    /// Clears the holder's first 4 bytes and returns the holder; ZeroWv does the same for its own
    /// holder type.
    /// </summary>
    internal static unsafe ZeroableHolderU* ZeroWu(ZeroableHolderU* holder)
    {
        *(Int32*)holder = 0;
        return holder;
    }

    internal static unsafe ZeroableHolderV* ZeroWv(ZeroableHolderV* holder)
    {
        *(Int32*)holder = 0;
        return holder;
    }

    /// <summary>
    /// Writes the pointer held in *_Val into _Count consecutive slots starting at _First. With
    /// _Count 3 slots 0, 1 and 2 are written; with 0 nothing is written. The caller must supply
    /// room for _Count slots.
    /// </summary>
    internal static unsafe void FillVideoRendererArray(VideoRenderer** _First, UInt32 _Count, VideoRenderer** _Val, NativeValue* _Al)
    {
        VideoRenderer** current;
        UInt32 remaining;
        remaining = _Count;
        current = _First;
        if (0u < _Count)
        {
            do
            {
                *current = *_Val;
                remaining = remaining - 1u;
                ++current;
            } while (remaining > 0u);
        }
    }

    internal static unsafe void DestroyVideoRendererRange(VideoRenderer** _First, VideoRenderer** _Last, NativeValue* _Al)
    {
    }

    /// <summary>
    /// Same fill as FillVideoRendererArray but bounded by _Last instead of a count; an empty range
    /// (_First equal to _Last) writes nothing.
    /// </summary>
    internal static unsafe void CopyFillVideoRenderers(VideoRenderer** _First, VideoRenderer** _Last, VideoRenderer** _Val)
    {
        VideoRenderer** current;
        current = _First;
        if (_First != _Last)
        {
            do
            {
                *current = *_Val;
                ++current;
            } while (current != _Last);
        }
    }

    /// <summary>
    /// Copies [_First, _Last) so that it ends just before _Dest and returns the start of the copied
    /// block. Elements are counted as 4-byte slots: a 12-byte range gives count 3 and a destination
    /// 12 bytes before _Dest. memmove_s allows the ranges to overlap. With an empty range nothing
    /// is copied and _Dest is returned.
    /// </summary>
    internal static unsafe VideoRenderer** MoveBackwardVideoRenderers(VideoRenderer** _First, VideoRenderer** _Last, VideoRenderer** _Dest)
    {
        Int32 count = (Int32)(((Byte*)_Last - (Byte*)_First) >> 2);
        Int32 byteCount = count * 4;
        VideoRenderer** destination = (VideoRenderer**)((Byte*)_Dest - byteCount);
        if (count > 0)
        {
            // The destination size passed equals byteCount, exactly the number of bytes being
            // moved.
            memmove_s((void*)destination, (UInt32)byteCount, (void*)_First, (UInt32)byteCount);
        }
        return destination;
    }

    /// <summary>
    /// Returns result unchanged; allocator is not read.
    /// </summary>
    internal static unsafe AllocatorResult* ReturnEn(AllocatorResult* result, NativeValue* allocator)
    {
        return result;
    }

    /// <summary>
    /// Returns an empty default tag value; the pointer arguments are not read, so the call only
    /// selects a type.
    /// </summary>
    internal static unsafe std._Scalar_ptr_iterator_tag ScalarIteratorTag(VideoRenderer*** first, VideoRenderer*** last)
    {
        std._Scalar_ptr_iterator_tag tag = default(std._Scalar_ptr_iterator_tag);
        return tag;
    }

    /// <summary>
    /// Same fill loop as FillVideoRendererArray; the allocator and both tags are not read.
    /// </summary>
    internal static unsafe void FillVideoRendererChecked(VideoRenderer** _First, UInt32 _Count, VideoRenderer** _Val, NativeValue* allocator, std._Scalar_ptr_iterator_tag scalarTag, std._Range_checked_iterator_tag checkedTag)
    {
        VideoRenderer** current;
        UInt32 remaining;
        remaining = _Count;
        current = _First;
        if (0u < _Count)
        {
            do
            {
                *current = *_Val;
                remaining = remaining - 1u;
                ++current;
            } while (remaining > 0u);
        }
    }

    internal static unsafe void DestroyVideoRendererRangeTagged(VideoRenderer** _First, VideoRenderer** _Last, NativeValue* _Al, std._Scalar_ptr_iterator_tag tag)
    {
    }

    /// <summary>
    /// Forward counterpart of MoveBackwardVideoRenderers: copies [_First, _Last) to start at _Dest
    /// and returns the slot just past the copy. Example: three 4-byte slots give byteCount 12 and a
    /// return value 12 bytes past _Dest. An empty range copies nothing and returns _Dest.
    /// </summary>
    internal static unsafe VideoRenderer** MoveVideoRenderers(VideoRenderer** _First, VideoRenderer** _Last, VideoRenderer** _Dest, NativeValue* _Al)
    {
        UInt32 count = (UInt32)(Int32)(((Byte*)_Last - (Byte*)_First) >> 2);
        Int32 byteCount = (Int32)count * 4;
        VideoRenderer** end = (VideoRenderer**)((Byte*)_Dest + byteCount);
        if (count > 0u)
        {
            memmove_s((void*)_Dest, (UInt32)byteCount, (void*)_First, (UInt32)byteCount);
        }
        return end;
    }

    /// <summary>
    /// Reads the element pointer the iterator currently refers to.
    /// </summary>
    internal static unsafe VideoRenderer** DereferenceVideoRendererIterator(VideoRenderer*** _It)
    {
        VideoRenderer** _Current;
        _Current = *_It;
        return _Current;
    }

    /// <summary>
    /// Fill over [_First, _Last) that advances _First itself; an empty range writes nothing.
    /// </summary>
    internal static unsafe void FillVideoRendererRange(VideoRenderer** _First, VideoRenderer** _Last, VideoRenderer** _Val)
    {
        if (_First != _Last)
        {
            do
                *_First++ = *_Val;
            while (_First != _Last);
        }
    }

    /// <summary>
    /// Returns the tag pointer it was given; first and last are not read.
    /// </summary>
    internal static unsafe std.random_access_iterator_tag* ReturnRandomAccessTag(std.random_access_iterator_tag* tag, VideoRenderer*** first, VideoRenderer*** last)
    {
        return tag;
    }

    /// <summary>
    /// Returns an empty default tag value without reading the iterator.
    /// </summary>
    internal static unsafe std._Undefined_move_tag UndefinedMoveTag(VideoRenderer*** iterator)
    {
        std._Undefined_move_tag tag = default(std._Undefined_move_tag);
        return tag;
    }
}
