/*
 * Synchronous tool variant whose Execute also receives the current chat turn context, with
 * optional progress.
 */
using ElbeLia.AI.Chat.Context;
using Zaldaren.Undo;
using System;

namespace ElbeLia.AI.Chat.Tools;

internal interface ITurnContextTool : ITool
{
    IToolResult Execute(string toolCallId, string jsonParams, IUndoGroup undoGroup, ChatTurnContext turnContext, IProgress<ChatActivity> activityReporter = null);
}
