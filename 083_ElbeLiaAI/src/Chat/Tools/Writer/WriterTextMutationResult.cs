/*
 * Holds the immutable outcome of one writer text mutation, built only through the Rejected,
 * Applied and Unchanged factories. IsSuccess holds for both Applied and Unchanged, so callers such
 * as CreateTextBox treat only a rejection as failure. A rejection carries a message and reason,
 * Applied carries the rebuilt context, and Unchanged carries neither.
 */
using System.Collections.Generic;

using ElbeLia.AI.Chat.Context;
using ElbeLia.AI.Chat.Tools.Writer.Args;

namespace ElbeLia.AI.Chat.Tools.Writer;

internal sealed class WriterTextMutationResult
{
	public bool IsSuccess => Outcome != WriterTextMutationOutcome.Rejected;
	public string? FailureMessage { get; }
	public WriterTextMutationOutcome Outcome { get; }
	public WriterTextRejectionReason RejectionReason { get; }
	public WriterTextOperation Operation { get; }
	public bool IsApplied => Outcome == WriterTextMutationOutcome.Applied;
	public TextContext? UpdatedContext { get; }
	public IReadOnlyList<TextContext> UpdatedContexts { get; }

	private WriterTextMutationResult (
		string? failureMessage,
		WriterTextMutationOutcome outcome,
		WriterTextRejectionReason rejectionReason,
		WriterTextOperation operation,
		TextContext? updatedContext,
		IReadOnlyList<TextContext>? updatedContexts = null
	)
	{
		FailureMessage = failureMessage;
		Outcome = outcome;
		RejectionReason = rejectionReason;
		Operation = operation;
		UpdatedContext = updatedContext;
		// UpdatedContexts is never null: without a list it becomes empty.
		UpdatedContexts = updatedContexts ?? [];
	}

	/// <summary>
	/// Returns a copy with only the context list replaced; every other field carries over.
	/// </summary>
	public WriterTextMutationResult WithUpdatedContexts (IReadOnlyList<TextContext> updatedContexts) =>
		new (FailureMessage, Outcome, RejectionReason, Operation, UpdatedContext, updatedContexts);

	public static WriterTextMutationResult Rejected (WriterTextOperation operation, WriterTextRejectionReason reason, string message) => new (message, WriterTextMutationOutcome.Rejected, reason, operation, null);
	public static WriterTextMutationResult Applied (WriterTextOperation operation, TextContext updatedContext) => new (null, WriterTextMutationOutcome.Applied, WriterTextRejectionReason.None, operation, updatedContext);
	public static WriterTextMutationResult Unchanged (WriterTextOperation operation) => new (null, WriterTextMutationOutcome.Unchanged, WriterTextRejectionReason.None, operation, null);
}
