/*
 * Combinable bit flags for modifier keys and mouse buttons; Ctrl|Shift gives 5.
 */
using Zaldaren.Attributes;
using Zaldaren.Globalization;
using System;

namespace ElbeLia.Capture.Actions.Controller;

[Flags]
[LocalizableDescription(typeof(ModifierInfo))]
public enum Modifier
{
    None = 0,
    Ctrl = 1,
    Alt = 2,
    Shift = 4,
    LButton = 8,
    RButton = 16
}
