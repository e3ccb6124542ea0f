/*
 * Exposes an assessment's title, description, pass percentage and duration, all read-only.
 */
namespace Zaldaren.Player;

public interface IPlayerAssessment
{
    string Title { get; }
    string Description { get; }
    int PassPercent { get; }
    int Duration { get; }
}
