namespace ElbeLia.AI.Chat;

/// <summary>
/// The course content this chat may have written, cut, or moved, which is what <see cref="Tools.RevertChangesTool"/> can
/// reverse: each one's command stack is guarded by <see cref="UndoRedoManager.UndoUpdated"/>, and <see cref="IHiddenNoteService"/>
/// covers the rest through the note. Side effects outside the course, such as a scripting or import to the clipboard, are
/// left out.
/// </summary>
/// <remarks>
/// Fires only when a reversal the last turn left unspoken changes the content; message-only content changes are not caught
/// and reach the model through the next first message anyway.
/// </remarks>
internal interface IChatUndoRedoWakeTracker
{
    /// <summary>
    /// True once when a revert happened and <see cref="IHiddenNoteService"/> carries no note, and only of a turn after the
    /// one that reverted, so a normal chat with neither note nor content change does not wake the agent.
    /// </summary>
    bool TryConsumeWakePrompt();

    /// <summary>
    /// Still taken on a content change during a turn, but only Clear discards the flag: a turn can change the note and then
    /// revert the note's content, so neither is cautious enough alone.
    /// </summary>
    void Clear();
}
