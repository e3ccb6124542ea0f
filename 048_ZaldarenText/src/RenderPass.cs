/*
 * Combinable paint-pass flags; All, 0xff, includes every defined pass bit.
 */
using System;

namespace Zaldaren.Text {
    [Flags]
    public enum RenderPass {
        Background = 0x1,
        Shadow = 0x2,
        Foreground = 0x4,
        Selection = 0x8,
        Caret = 0x10,
        Clip = 0x20,
        All = 0xff
    }
}
