/*
 * Exposes Cancel and CancelAndWait, plus a Cancelled flag to check.
 */
namespace Zaldaren.Player;

public interface IPlayerTaskState
{
    void Cancel();

    void CancelAndWait();

    bool Cancelled { get; }
}
