/*
 * Bit flags for dial marks; Standard is zero, meaning no flag set.
 */
using System;
namespace Zaldaren.Design;

[Flags]
internal enum DialRotationIndicatorMarkType
{
    Standard = 0,
    Start = 1 << 0,
    End = 1 << 1,
    Initial = 1 << 2
}
