/*
 * Combinable flags for styles to keep; for example, Lists|Hyperlinks equals 3.
 */
using System;

namespace Zaldaren.Text {
    [Flags]
    public enum PreserveStyles {
        None = 0,
        Lists = 1,
        Hyperlinks = 2,
        Boxed = 4
    }
}
