/*
 * Combinable style bits: Bold | Italic is 3, and Regular equals Normal, 0.
 */
namespace Zaldaren.SwfGen
{
    using System;

    [Flags]
    public enum FontStyle
    {
        Normal = 0,
        Bold = 0x01,
        Italic = 0x02,
        Regular = Normal,
    }
}
