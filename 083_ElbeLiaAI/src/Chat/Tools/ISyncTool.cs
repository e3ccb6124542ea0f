/*
 * Tool run synchronously from JSON arguments, with an undo group and optional progress.
 */
using Zaldaren.Undo;
using System;

namespace ElbeLia.AI.Chat.Tools;

internal interface ISyncTool : ITool
{
    IToolResult Execute(string toolCallId, string jsonParams, IUndoGroup undoGroup, IProgress<ChatActivity> activityReporter = null);
}
