/*
 * Bit flags for color code notations; All adds Named to the three AllCodes formats.
 */
using System;

namespace Zaldaren.Wpf.Controls.MarkdownViewer;

[Flags]
public enum ColorCodeFormats
{
    None = 0,
    Hex = 1 << 0,
    Rgb = 1 << 1,
    Hsl = 1 << 2,
    Named = 1 << 3,
    All = Hex | Rgb | Hsl | Named,
    AllCodes = Hex | Rgb | Hsl
}
