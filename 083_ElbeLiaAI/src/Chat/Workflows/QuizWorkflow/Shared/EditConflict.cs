using System.Collections.Generic;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Edit.Requests;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared;

/// <summary>
/// Detailed conflict returned when an edit request cannot be applied as requested.
/// Implicitly converts to its message for APIs that only require the summary text.
/// </summary>
internal sealed record EditConflict(
    string Message,
    IReadOnlyList<EditRequest> Edits)
{
    /// <summary>
    /// Converts an edit conflict to its user-facing summary message.
    /// </summary>
    /// <param name="conflict">Conflict whose <see cref="Message"/> should be returned.</param>
    public static implicit operator string(EditConflict conflict)
    {
        // A null conflict throws NullReferenceException here, so callers converting a possibly
        // missing conflict must check for null first.
        return conflict.Message;
    }

    /// <summary>
    /// Returns the user-facing summary message.
    /// </summary>
    public override string ToString()
    {
        // Interpolation and logging show only the summary; the listed edits never appear in this
        // text.
        return Message;
    }
}
