/*
 * Bits marking which CHARFORMAT fields a call reads or writes, ORed together; besides single bits
 * there is one composite, one two-bit value and alias names sharing values.
 */
using System;

namespace Zaldaren.Runtime.InteropServices;

[Flags]
public enum CharFormatMask : uint
{
    None = 0,
    Bold = 0x00000001,
    Italic = 0x00000002,
    Underline = 0x00000004,
    Strikeout = 0x00000008,
    Protected = 0x00000010,
    Link = 0x00000020,
    /// <summary>
    /// The top bit of a 32-bit value, which fits only because the enum is backed by uint.
    /// </summary>
    Size = 0x80000000,
    Color = 0x40000000,
    Face = 0x20000000,
    Offset = 0x10000000,
    SmallCaps = 0x00000040,
    AllCaps = 0x00000080,
    Hidden = 0x00000100,
    Outline = 0x00000200,
    Shadow = 0x00000400,
    Emboss = 0x00000800,
    Imprint = 0x00001000,
    Disabled = 0x00002000,
    Revised = 0x00004000,
    RevAuthor = 0x00008000,
    /// <summary>
    /// Subscript and Superscript both hold 0x00030000, two bits, so the mask cannot tell them apart
    /// and setting either sets both.
    /// </summary>
    Subscript = 0x00030000,
    Superscript = 0x00030000,
    Animation = 0x00040000,
    Style = 0x00080000,
    Kerning = 0x00100000,
    Spacing = 0x00200000,
    Weight = 0x00400000,
    LCID = 0x02000000,
    BackColor = 0x04000000,
    CharSet = 0x08000000,
    UnderlineType = 0x00800000,
    /// <summary>
    /// Effects is 0x4000003F: the six bits Bold through Link (0x3F) plus Color (0x40000000).
    /// </summary>
    Effects = 0x4000003F,

    // The names the rich text controls of 020 give these bits.
    BOLD = Bold, CFM_BOLD = Bold,
    /// <summary>
    /// Aliases repeat values above, so they combine interchangeably, and Enum.ToString may show
    /// either name for a shared value.
    /// </summary>
    ITALIC = Italic, CFM_ITALIC = Italic,
    UNDERLINE = Underline, CFM_UNDERLINE = Underline,
    STRIKEOUT = Strikeout,
    SIZE = Size, CFM_SIZE = Size,
    COLOR = Color, CFM_COLOR = Color,
    FACE = Face, FaceName = Face, CFM_FACE = Face,
    CFM_SUBSCRIPT = Subscript, CFM_SUPERSCRIPT = Superscript,
    ANIMATION = Animation, CFM_ANIMATION = Animation,
    CFM_STYLE = Style,
    Lcid = LCID, CFM_LCID = LCID,
    CFM_BACKCOLOR = BackColor,
    CHARSET = CharSet, CFM_CHARSET = CharSet,
    UNDERLINETYPE = UnderlineType, CFM_UNDERLINETYPE = UnderlineType
}
