/*
 * Tool whose execution is awaited, taking the tool call id, raw JSON arguments, an undo group,
 * optional progress reporting and cancellation.
 */
using Zaldaren.Undo;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.Tools;

internal interface IAsyncTool : ITool
{
    Task<IToolResult> ExecuteAsync(string toolCallId, string jsonParams, IUndoGroup undoGroup, IProgress<ChatActivity> activityReporter = null, CancellationToken cancellationToken = default);
}
