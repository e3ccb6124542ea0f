/*
 * Maps each PlayerTimerFormat value to its localized label, its tooltip text and its menu icon.
 * The three methods do not call one another, but each handles the same four named formats and
 * throws for any other value.
 */
using System;
using System.Drawing;
using Zaldaren.Resources;

namespace Zaldaren.Design.Publish.Player;

public static class PlayerTimerFormatExtensions
{
    public static string ToDisplayString(this PlayerTimerFormat format)
    {
        // An unnamed value, such as an integer cast to PlayerTimerFormat, reaches the discard arm
        // and throws ArgumentOutOfRangeException carrying that value.
        return format switch
        {
            PlayerTimerFormat.None => Properties.Resources.TimeFormatNone,
            PlayerTimerFormat.Remaining => Properties.Resources.TimeFormatRemaining,
            PlayerTimerFormat.TotalElapsed => Properties.Resources.TimeFormatTotalElapsed,
            PlayerTimerFormat.Elapsed => Properties.Resources.TimeFormatElapsed,
            _ => throw new ArgumentOutOfRangeException(nameof(format), format, null)
        };
    }
        
    public static string ToToolTip(this PlayerTimerFormat format)
    {
        // Keep these cases in step with ToDisplayString: a format added to the enum but not here
        // throws instead of returning a tooltip.
        return format switch
        {
            PlayerTimerFormat.None => Properties.Resources.TimeFormatNoneToolTip,
            PlayerTimerFormat.Remaining => Properties.Resources.TimeFormatRemainingToolTip,
            PlayerTimerFormat.TotalElapsed => Properties.Resources.TimeFormatTotalElapsedToolTip,
            PlayerTimerFormat.Elapsed => Properties.Resources.TimeFormatElapsedToolTip,
            _ => throw new ArgumentOutOfRangeException(nameof(format), format, null)
        };
    }
    
    public static Image ToMenuIcon(this PlayerTimerFormat format)
    {
        // Each case looks up a named stock image through StockResources.GetSharedImage and returns
        // whatever that lookup gives.
        return format switch
        {
            PlayerTimerFormat.None => StockResources.GetSharedImage(StockImages.none16),
            PlayerTimerFormat.Remaining => StockResources.GetSharedImage(StockImages.timeRemaining16),
            PlayerTimerFormat.TotalElapsed => StockResources.GetSharedImage(StockImages.totalElapsedTime16),
            PlayerTimerFormat.Elapsed => StockResources.GetSharedImage(StockImages.elapsedTime16),
            _ => throw new ArgumentOutOfRangeException(nameof(format), format, null)
        };
    }
}
