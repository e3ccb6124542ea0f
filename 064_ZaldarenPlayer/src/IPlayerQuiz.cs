/*
 * Builds the bwQuiz object for a quiz through the player service.
 */
using Zaldaren.Bridgewater.Player.Quizzing;

namespace Zaldaren.Player;

public interface IPlayerQuiz
{
    bwQuiz GetQuizObject(IPlayerService playerService);
}
