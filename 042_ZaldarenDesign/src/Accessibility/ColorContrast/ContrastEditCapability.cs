/*
 * Flags for what a contrast fix may change; values combine, e.g. Foreground | Background = 3, all
 * three = 7.
 */
using System;

namespace Zaldaren.Design.Accessibility.ColorContrast;

[Flags]
internal enum ContrastEditCapability
{
    None = 0,
    Foreground = 1,
    Background = 2,
    FontSize = 4
}
