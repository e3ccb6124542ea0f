using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// The rich edit control's character format (CHARFORMAT2W), sent with EM_GETCHARFORMAT and
/// EM_SETCHARFORMAT; cbSize must hold Marshal.SizeOf of it.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
public struct CHARFORMAT
{
    public int cbSize;
    public CharFormatMask dwMask;
    public CharFormatEffect dwEffects;
    public int yHeight;
    public int yOffset;
    public int crTextColor;
    public byte bCharSet;
    public byte bPitchAndFamily;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string szFaceName;
    public short wWeight;
    public short sSpacing;
    public int crBackColor;
    public int LCID;
    public int dwReserved;
    public short sStyle;
    public short wKerning;
    public byte bUnderlineType;
    public byte bAnimation;
    public byte bRevAuthor;
    public byte bUnderlineColor;
}
