/*
 * Computes progress step counts from the read-only player service state.
 */
namespace Zaldaren.Player;

public interface IPlayerProgress
{
    ProgressCounts GetProgressStepCounts(IPlayerServiceState serviceState);
}
