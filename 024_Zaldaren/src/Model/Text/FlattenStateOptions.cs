using System;

namespace Zaldaren.Model.Text;

/// <summary>
/// What flattening a document state resolves into hard values: theme colours, theme fonts, text
/// styles, or inherited defaults. Colors, Fonts and All are the short names of the flatten kinds.
/// </summary>
[Flags]
public enum FlattenStateOptions
{
    None = 0,
    FlattenColors = 1,
    FlattenFonts = 2,
    FlattenAll = FlattenColors | FlattenFonts,
    FlattenTextStyles = 4,
    FlattenInline = 8,
    FlattenParagraph = 16,
    InheritForeColor = 32,
    InheritFontFamily = 64,
    InheritFontSize = 128,
    HardcodeNonMinorMajorThemeFonts = 256,
    HardcodeNonMinorMajorThemeColors = 512,
    TextLayout = 1024,
    TextProperties = 2048,
    Answer = 4096,
    Colors = FlattenColors,
    Fonts = FlattenFonts,
    All = FlattenAll,
}
