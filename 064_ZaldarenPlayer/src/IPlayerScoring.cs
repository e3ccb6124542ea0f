/*
 * Builds the list of bwScoring objects through the player service.
 */
using Zaldaren.Bridgewater.Player.Quizzing;
using System.Collections.Generic;

namespace Zaldaren.Player;

public interface IPlayerScoring
{
    List<bwScoring> GetScoringObjects(IPlayerService playerService);
}
