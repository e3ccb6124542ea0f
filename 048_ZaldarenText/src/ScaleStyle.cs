/*
 * Scaling target flags; Both, 0x11, equals Span and Block combined.
 */
using System;

namespace Zaldaren.Text {
    [Flags]
    public enum ScaleStyle {
        Span = 0x1,
        Block = 0x10,
        Both = 0x11
    }
}
