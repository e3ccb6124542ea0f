/*
 * Top, Left and NoUpdateCP are all zero, so a bitwise test for them never succeeds.
 */
using System;

namespace Zaldaren.Model.Text;

[Flags]
[CLSCompliant(false)]
public enum TextAlignMode : uint
{
    Baseline = 24u,
    Bottom = 8u,
    Top = 0u,
    /// <summary>
    /// Center (6) holds the Right bit (2), so (mode &amp; Right) != 0 is also true for Center.
    /// </summary>
    Center = 6u,
    Left = 0u,
    Right = 2u,
    NoUpdateCP = 0u,
    RtlReading = 256u,
    UpdateCP = 1u,
}
