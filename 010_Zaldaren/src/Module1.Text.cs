// Plain stand-in for the natively compiled half of the GDI/Uniscribe text engine: the native functions
// its managed half calls. The C++ sized delete and array delete free what Module1.@new gave; the char and
// glyph buffers' destructors free their arrays; the device context's world transform is kept here, per
// device context, because the stand-in paints through GDI+ (which does not read a DC's GDI transform).
// GetDeviceCaps and ScriptFreeCache are the Windows imports they were.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Zaldaren.Text.Platform;

internal unsafe partial class Module1
{
    private static readonly Dictionary<IntPtr, tagXFORM> worldTransforms = new Dictionary<IntPtr, tagXFORM>();

    /// <summary>C++ sized operator delete.</summary>
    internal static void delete(void* p, ulong size)
    {
        delete(p);
    }

    /// <summary>C++ operator delete[].</summary>
    internal static void DeleteArray(void* p)
    {
        delete(p);
    }

    /// <summary>CharData's destructor: frees its characters and widths.</summary>
    internal static void aki(CharData* data)
    {
        delete(data->Chars);
        delete(data->Widths);
        data->Chars = null;
        data->Widths = null;
        data->Count = 0;
    }

    /// <summary>GlyphData's destructor: frees its glyphs and advances.</summary>
    internal static void akj(GlyphData* data)
    {
        delete(data->Glyphs);
        delete(data->Advances);
        data->Glyphs = null;
        data->Advances = null;
        data->Count = 0;
        data->Capacity = 0;
    }

    /// <summary>The length of a character sequence.</summary>
    internal static ulong ara(NativeCharSequence* sequence)
    {
        return (ulong)sequence->Count;
    }

    [DllImport("gdi32.dll")]
    internal static extern int GetDeviceCaps(HDC__* hdc, int index);

    [DllImport("usp10.dll")]
    internal static extern int ScriptFreeCache(void** cache);

    /// <summary>Sets the device context's world transform.</summary>
    internal static int SetWorldTransform(HDC__* hdc, tagXFORM* transform)
    {
        lock (worldTransforms)
        {
            worldTransforms[(IntPtr)hdc] = *transform;
        }
        return 1;
    }

    /// <summary>Reads the device context's world transform: the identity until one is set.</summary>
    internal static int GetWorldTransform(HDC__* hdc, tagXFORM* transform)
    {
        lock (worldTransforms)
        {
            if (!worldTransforms.TryGetValue((IntPtr)hdc, out *transform))
            {
                *transform = new tagXFORM { eM11 = 1, eM22 = 1 };
            }
        }
        return 1;
    }
}
