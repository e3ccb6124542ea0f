using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// The rich edit control's paragraph format (PARAFORMAT2), sent with EM_GETPARAFORMAT and
/// EM_SETPARAFORMAT. A class, passed by reference, so that EM_GETPARAFORMAT fills it; cbSize is
/// set on creation.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public class PARAFORMAT2
{
    public int cbSize = Marshal.SizeOf(typeof(PARAFORMAT2));
    public ParaFormatMask dwMask;
    public short wNumbering;
    public short wEffects;
    public int dxStartIndent;
    public int dxRightIndent;
    public int dxOffset;
    public short wAlignment;
    public short cTabCount;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public int[] rgxTabs;
    public int dySpaceBefore;
    public int dySpaceAfter;
    public int dyLineSpacing;
    public short sStyle;
    public byte bLineSpacingRule;
    public byte bOutlineLevel;
    public short wShadingWeight;
    public short wShadingStyle;
    public short wNumberingStart;
    public short wNumberingStyle;
    public short wNumberingTab;
    public short wBorderSpace;
    public short wBorderWidth;
    public short wBorders;
}
