// Plain stand-in for the natively compiled half of the GDI/Uniscribe text engine: the native structures
// that the engine's managed half names. They are laid out as the Windows headers declare them where the
// managed half reads them by offset (LOGFONTW's height first, XFORM's six floats); the others carry only
// what the stand-in half keeps in them. No Uniscribe itemization or shaping stands behind them.
using System.Runtime.InteropServices;

/// <summary>A device context as native code sees it: only its address is used.</summary>
public struct HDC__
{
    public int unused;
}

/// <summary>GDI's LOGFONTW (92 bytes).</summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
public unsafe struct tagLOGFONTW
{
    public int lfHeight;
    public int lfWidth;
    public int lfEscapement;
    public int lfOrientation;
    public int lfWeight;
    public byte lfItalic;
    public byte lfUnderline;
    public byte lfStrikeOut;
    public byte lfCharSet;
    public byte lfOutPrecision;
    public byte lfClipPrecision;
    public byte lfQuality;
    public byte lfPitchAndFamily;
    public fixed char lfFaceName[32];
}

/// <summary>GDI's XFORM (24 bytes): x' = x * eM11 + y * eM21 + eDx, y' = x * eM12 + y * eM22 + eDy.</summary>
public struct tagXFORM
{
    public float eM11;
    public float eM12;
    public float eM21;
    public float eM22;
    public float eDx;
    public float eDy;
}

/// <summary>Uniscribe's SCRIPT_ITEM (8 bytes): where the item starts and its analysis bits.</summary>
public struct tag_SCRIPT_ITEM
{
    public int iCharPos;
    public int a;
}

/// <summary>The MLang font-linking interface; the stand-in links no fonts, so none is ever created.</summary>
public unsafe struct IMLangFontLink2
{
    public void* lpVtbl;
}

/// <summary>The leading part of a CharData: its characters and their count.</summary>
internal unsafe struct NativeCharSequence
{
    public char* Chars;
    public int Count;
}

/// <summary>The itemization of a block's text: the stand-in makes one item over the whole text.</summary>
internal struct ScriptItemization
{
    public tag_SCRIPT_ITEM Item;
}
