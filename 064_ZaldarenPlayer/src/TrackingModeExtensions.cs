/*
 * Tells whether two or more TrackingMode flags are set, ignoring the value-1 bit.
 */
using Zaldaren.Enums;

namespace Zaldaren.Player;

public static class TrackingModeExtensions
{
    public static bool HasMultipleTrackingModesSelected(this TrackingMode trackingMode)
    {
        int modes = (int)trackingMode & ~1;
        return (modes & (modes - 1)) != 0;
    }
}
