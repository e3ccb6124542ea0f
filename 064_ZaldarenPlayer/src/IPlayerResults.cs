/*
 * Exposes result settings: pass and fail slide ids, a pass/fail flag and the pass percentage.
 */
namespace Zaldaren.Player;

public interface IPlayerResults
{
    string PassSlideId { get; }

    string FailSlideId { get; }

    bool PassFail { get; }

    int PassPercent { get; }
}
