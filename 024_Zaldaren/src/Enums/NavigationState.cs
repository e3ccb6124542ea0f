/*
 * Bit flags for navigation sources; Button | Gesture (3) sets both, None (0) neither.
 */
using System;

namespace Zaldaren.Enums
{
    [Flags]
    public enum NavigationState
    {
        None = 0,
        Button = 1,
        Gesture = 2,
    }
}
