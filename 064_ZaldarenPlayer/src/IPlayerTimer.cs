/*
 * Builds the bwTimer object for a timer through the player service.
 */
using Zaldaren.Bridgewater.Player.Objects;

namespace Zaldaren.Player;

public interface IPlayerTimer
{
    bwTimer GetTimerObject(IPlayerService playerService);
}
