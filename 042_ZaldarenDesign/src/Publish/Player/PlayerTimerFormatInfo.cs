/*
 * Gives each PlayerTimerFormat value a fixed lowercase text token through an extension method.
 */
using System;

namespace Zaldaren.Design.Publish.Player
{
    internal static class PlayerTimerFormatInfo
    {
        public static string GetDescription(this PlayerTimerFormat playerTimerFormat)
        {
            switch (playerTimerFormat)
            {
                case PlayerTimerFormat.None:
                    return "none";
                case PlayerTimerFormat.Remaining:
                    return "remaining";
                case PlayerTimerFormat.TotalElapsed:
                    return "totalelapsed";
                case PlayerTimerFormat.Elapsed:
                    return "elapsed";
                default:
                    // Any value outside the four named members, such as a cast integer, throws
                    // instead of producing text.
                    throw new ArgumentOutOfRangeException(nameof(playerTimerFormat));
            }
        }
    }
}
