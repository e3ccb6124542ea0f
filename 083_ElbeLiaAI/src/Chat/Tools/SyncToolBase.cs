/*
 * Runs a tool synchronously from raw JSON arguments: the public Execute deserializes them to T and
 * returns a failure result on bad input. Otherwise it hands the typed arguments to the derived
 * class's Execute.
 */
using ElbeLia.AI.Chat.Tools.ToolResults;
using ElbeLia.AI.Properties;
using ElbeLia.AI.Utils;
using Zaldaren.Undo;
using System;

namespace ElbeLia.AI.Chat.Tools;

internal abstract class SyncToolBase<T> : ToolBase<T>, ISyncTool
{
    public IToolResult Execute(string toolCallId, string jsonParams, IUndoGroup undoGroup, IProgress<ChatActivity>? activityReporter = null)
    {
        if (!JsonHelper.TryDeserializeFromJson<T>(jsonParams, out var args, out var errorMessage))
        {
            return GetDeserializationFailureResult(errorMessage!);
        }

        // This is set before the typed call, so ReportChatActivity inside the tool reaches this
        // caller's reporter. If deserialization fails, the previous reporter is left in place.
        ActivityReporter = activityReporter;
        return Execute(toolCallId, args!, undoGroup);
    }

    protected abstract IToolResult Execute(string toolCallId, T args, IUndoGroup undoGroup);
}
