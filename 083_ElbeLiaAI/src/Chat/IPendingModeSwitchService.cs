namespace ElbeLia.AI.Chat;

/// <summary>
/// Holds a mode switch offer across turns inside the chat layer. The chat-control view model
/// stamps each user message with the input's confirmation command. In agent mode the selection
/// is also passed as hidden metadata, which can be absent from persisted conversation history.
/// Some confirmations do not return a tool call triage recognizes, so the offer behind the most
/// recent one rides here, and when the stamp is present, cleared on a plain message.
/// The offer outlives the turn, so <see cref="TakeArmedOffer"/> can convert the agent's reply
/// into a deferred switch confirmation instead of <c>ask_to_continue</c>.
///
/// One instance lives for the process so the promises see each other: two short-lived
/// instances let a clear-history, which builds its own, discard the held switch.
/// </summary>
internal interface IPendingModeSwitchService
{
    /// <summary>
    /// True while a switch has been honored this turn but its tool call has not been recorded yet.
    /// Cleared by the model's confirmation tool call, a plain replying message, or a history clear.
    /// </summary>
    bool ConfirmationsBlocked { get; }

    /// <summary>
    /// Holds a confirmed switch until TakeConfirmedSwitch collects it.
    /// </summary>
    void QueueConfirmedSwitch(PendingModeSwitchOffer confirmed);

    /// <summary>
    /// Returns the queued switch and removes it.
    /// </summary>
    PendingModeSwitchOffer TakeConfirmedSwitch();

    /// <summary>
    /// Sets ConfirmationsBlocked for the rest of this turn.
    /// </summary>
    void BlockConfirmationsForTurn();

    /// <summary>
    /// Keeps the offered destination when the agent asks for approval. The offer outlives the
    /// turn, so remember only a recognized request between turns, where the confirmation button's
    /// text names the mode it will switch to.
    /// </summary>
    void ArmOffer(string modeId);

    /// <summary>
    /// The armed destination, cleared once this turn reply consumes it.
    /// </summary>
    string TakeArmedOffer();

    /// <summary>
    /// Drops the armed offer, the queued switch and the block, for example on a history clear.
    /// </summary>
    void Clear();
}
