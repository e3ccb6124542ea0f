/*
 * The public ExecuteAsync adapts a typed async tool to a JSON-string entry point. It deserializes
 * the parameters into T and returns the failure result without running the tool if that fails.
 * Otherwise it hands off to the subclass's typed ExecuteAsync.
 */
using Zaldaren.Undo;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.Tools;

internal abstract class AsyncToolBase<T> : ToolBase<T>, IAsyncTool
{
    protected abstract Task<IToolResult> ExecuteAsync(string toolCallId, T args, IUndoGroup undoGroup, CancellationToken cancellationToken);

    public Task<IToolResult> ExecuteAsync(string toolCallId, string jsonParams, IUndoGroup undoGroup, IProgress<ChatActivity>? activityReporter = null, CancellationToken cancellationToken = default)
    {
        if (!global::ElbeLia.AI.Utils.JsonHelper.TryDeserializeFromJson<T>(jsonParams, out T args, out string reason))
        {
            return Task.FromResult(this.GetDeserializationFailureResult(reason));
        }

        // The reporter is stored before the hand-off so the subclass can report progress during
        // this run; each call replaces it.
        this.ActivityReporter = activityReporter;

        return this.ExecuteAsync(toolCallId, args, undoGroup, cancellationToken);
    }
}
