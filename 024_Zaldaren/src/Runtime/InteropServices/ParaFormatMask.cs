using System;

namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// Selects which paragraph format fields are valid in a call (the PFM_ values); the Win32 names
/// and the short names stand for the same bits.
/// </summary>
[Flags]
public enum ParaFormatMask : uint
{
    StartIndent = 0x00000001,
    RightIndent = 0x00000002,
    Offset = 0x00000004,
    PFM_OFFSET = Offset,
    OffsetIndent = 0x80000000,
    Alignment = 0x00000008,
    PFM_ALIGNMENT = Alignment,
    TabStops = 0x00000010,
    Numbering = 0x00000020,
    PFM_NUMBERING = Numbering,
    SpaceBefore = 0x00000040,
    PFM_SPACEBEFORE = SpaceBefore,
    SpaceAfter = 0x00000080,
    PFM_SPACEAFTER = SpaceAfter,
    LineSpacing = 0x00000100,
    PFM_LINESPACING = LineSpacing,
    LineSpacingRule = LineSpacing,
    RtlPara = 0x00010000,
    PFM_RTLPARA = RtlPara,
    RTL = RtlPara,
    RightToLeft = RtlPara,
    NoLineNumber = 0x00100000,
    NumberingStyle = 0x00002000,
    PFM_NUMBERINGSTYLE = NumberingStyle,
    NumberingTab = 0x00004000,
    PFM_NUMBERINGTAB = NumberingTab,
    NumberingStart = 0x00008000,
    PFM_NUMBERINGSTART = NumberingStart,
}
