using System.Threading;
using Zaldaren.Undo;
using System;

namespace ElbeLia.AI.Chat;

/// <summary>
/// Tracks whether the story has been restored by undo or redo since the last deferred-tool pause. Used by <see cref="ChatService"/>
/// to detect the "undo-back-to-resolver" pattern so the agent sees the user's state change instead of the frozen payload.
/// </summary>
internal sealed class ChatUndoRedoWakeTracker : IChatUndoRedoWakeTracker, IDisposable
{
    /// <summary>
    /// Held as an int, 1 meaning woken and 0 meaning not, so Interlocked can flip it; undo and redo
    /// messages may arrive on another thread than the reader.
    /// </summary>
    private int pendingWake;
    private readonly IDisposable undoRedoSubscription;

    public ChatUndoRedoWakeTracker()
    {
        undoRedoSubscription = Zaldaren.ApplicationDispatcher.Messages.Observe(typeof(AfterUndo), typeof(AfterRedo))
            .Subscribe(_ => Interlocked.Exchange(ref pendingWake, 1));
    }

    public void Dispose()
    {
        undoRedoSubscription.Dispose();
    }

    /// <inheritdoc cref="IChatUndoRedoWakeTracker.TryConsumeWakePrompt"/>
    public bool TryConsumeWakePrompt()
    {
        // Compare-and-swap from 1 to 0, so two callers racing on the same wake see true only once.
        return Interlocked.CompareExchange(ref pendingWake, 0, 1) == 1;
    }

    /// <summary>
    /// Reset the flag without consuming it. Used when the user sends a fresh message so a stale "woken by undo" flag from
    /// the prior session state cannot leak into the next deferred-tool result.
    /// </summary>
    public void Clear()
    {
        // An undo arriving just after this still sets the flag again; only earlier wakes are
        // dropped.
        Interlocked.Exchange(ref pendingWake, 0);
    }
}
