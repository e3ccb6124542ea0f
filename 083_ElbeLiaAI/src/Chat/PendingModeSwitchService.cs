/*
 * Holds mode-switch state shared across threads: a confirmed offer, a per-turn block flag and an
 * armed offer's mode id, each swapped atomically.
 */
namespace ElbeLia.AI.Chat;

#region using

using System.Threading;

#endregion

/// <summary>
/// Brief, non-chat state shared between the orchestrator and the agents
/// </summary>
internal sealed class PendingModeSwitchService : IPendingModeSwitchService
{
    private PendingModeSwitchOffer? confirmedSwitch;
    /// <summary>
    /// Kept as an int, 1 for blocked and 0 otherwise, so Interlocked.Exchange and Volatile.Read can
    /// work on it.
    /// </summary>
    private int confirmationsBlocked;
    private string? armedOfferModeId;

    public bool ConfirmationsBlocked => Volatile.Read(ref confirmationsBlocked) != 0;

    public void QueueConfirmedSwitch(PendingModeSwitchOffer confirmed)
    {
        Interlocked.Exchange(ref confirmedSwitch, confirmed);
    }

    public PendingModeSwitchOffer? TakeConfirmedSwitch()
    {
        // Swapping in null makes the take atomic: only one of two concurrent callers gets the
        // queued offer.
        return Interlocked.Exchange(ref confirmedSwitch, null);
    }

    public void BlockConfirmationsForTurn()
    {
        Interlocked.Exchange(ref confirmationsBlocked, 1);
    }

    public void ArmOffer(string modeId)
    {
        Interlocked.Exchange(ref armedOfferModeId, modeId);
    }

    public string? TakeArmedOffer()
    {
        return Interlocked.Exchange(ref armedOfferModeId, null);
    }

    public void Clear()
    {
        Interlocked.Exchange(ref confirmedSwitch, null);
        Interlocked.Exchange(ref confirmationsBlocked, 0);
    }
}
