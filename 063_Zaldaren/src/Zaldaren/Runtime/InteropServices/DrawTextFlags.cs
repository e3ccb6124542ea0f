using System;

namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// The formatting flags of DrawText, under their Win32 names and under friendlier ones.
/// </summary>
[Flags]
public enum DrawTextFlags
{
    DT_TOP = 0x0, Top = DT_TOP, DT_LEFT = 0x0, Left = DT_LEFT, DT_CENTER = 0x1, HorizontalCenter = DT_CENTER, CenterHorizontal = DT_CENTER,
    DT_RIGHT = 0x2, Right = DT_RIGHT, RightAlign = DT_RIGHT, DT_VCENTER = 0x4, VerticalCenter = DT_VCENTER, DT_BOTTOM = 0x8, Bottom = DT_BOTTOM,
    DT_WORDBREAK = 0x10, WordBreak = DT_WORDBREAK, DT_SINGLELINE = 0x20, SINGLELINE = DT_SINGLELINE, SingleLine = DT_SINGLELINE,
    DT_CALCRECT = 0x400, CalcRect = DT_CALCRECT, Measure = DT_CALCRECT, DT_NOPREFIX = 0x800, NoPrefix = DT_NOPREFIX,
    DT_EDITCONTROL = 0x2000, DT_PATH_ELLIPSIS = 0x4000, PathEllipsis = DT_PATH_ELLIPSIS, DT_END_ELLIPSIS = 0x8000,
    END_ELLIPSIS = DT_END_ELLIPSIS, EndEllipsis = DT_END_ELLIPSIS, DT_ELLIPSIS = DT_END_ELLIPSIS, DT_MODIFYSTRING = 0x10000,
    DT_WORD_ELLIPSIS = 0x40000, DT_NOFULLWIDTHCHARBREAK = 0x80000, DT_HIDEPREFIX = 0x100000, HidePrefix = DT_HIDEPREFIX,
}
