/*
 * Creates the player frame's dependencies for a given slide through the player service.
 */
using Zaldaren.Bridgewater.Player.Objects;

namespace Zaldaren.Player;

public interface IPlayerFrameDependencies
{
    void CreatePlayerFrameDependencies(IPlayerService service, bwSlide slide);
}
