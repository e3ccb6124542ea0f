using System;

namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// Bit flags; combine with |, and only bits set in CharFormatMask take effect.
/// </summary>
[Flags]
public enum CharFormatEffect : uint
{
    None = 0,
    Bold = 0x00000001,
    Italic = 0x00000002,
    Underline = 0x00000004,
    Strikeout = 0x00000008,
    Protected = 0x00000010,
    Link = 0x00000020,
    /// <summary>
    /// High bits; AutoColor shares its value with CharFormatMask.Color.
    /// </summary>
    AutoColor = 0x40000000,
    Subscript = 0x00010000,
    Superscript = 0x00020000,
    SmallCaps = 0x00000040,
    AllCaps = 0x00000080,
    Hidden = 0x00000100,
    Outline = 0x00000200,
    Shadow = 0x00000400,
    Emboss = 0x00000800,
    Imprint = 0x00001000,
    Disabled = 0x00002000,
    Revised = 0x00004000,
    AutoBackColor = 0x04000000,

    // The names the rich text controls of 020 give these bits.
    NONE = None,
    BOLD = Bold,
    ITALIC = Italic,
    UNDERLINE = Underline, CFE_UNDERLINE = Underline,
    STRIKEOUT = Strikeout, StrikeThrough = Strikeout,
    SMALLCAPS = SmallCaps,
    ALLCAPS = AllCaps,
    AUTOCOLOR = AutoColor, CFE_AUTOCOLOR = AutoColor, Auto = AutoColor,
    CFE_SUBSCRIPT = Subscript, CFE_SUPERSCRIPT = Superscript,
    CFE_AUTOBACKCOLOR = AutoBackColor, BackColor = AutoBackColor,
    /// <summary>Animated text, held in the bAnimation field: the value of CharFormatMask.Animation, which no dwEffects bit uses.</summary>
    Blink = 0x00040000
}
