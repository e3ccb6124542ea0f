using System;

using ElbeLia.AI.Chat.Context;
using ElbeLia.AI.Utils;
using Zaldaren.Undo;

namespace ElbeLia.AI.Chat.Tools {
  /// <summary>
  /// A synchronous tool that consumes the structured chat turn context,
  /// not just the tool-call JSON.
  /// </summary>
  internal abstract class TurnContextSyncToolBase<T> : ToolBase<T>, ISyncTool, ITurnContextTool {

    /// <summary>
    /// The turn-aware execute step.
    /// </summary>
    protected abstract IToolResult Execute(string toolCallId, T args, IUndoGroup undoGroup, ChatTurnContext turnContext);

    /// <summary>
    /// Callers without a turn context pass null, so overrides must handle a missing context.
    /// </summary>
    public IToolResult Execute(string toolCallId, string jsonParams, IUndoGroup undoGroup, IProgress<ChatActivity> activityReporter = null) {
      return Execute(toolCallId, jsonParams, undoGroup, null, activityReporter);
    }

    public IToolResult Execute(string toolCallId, string jsonParams, IUndoGroup undoGroup, ChatTurnContext turnContext, IProgress<ChatActivity> activityReporter = null) {

      if (!JsonHelper.TryDeserializeFromJson<T>(jsonParams, out var toolArgs, out var error)) {
        return GetDeserializationFailureResult(error);
      }

      // The reporter is stored only after the arguments parse, so a failed parse leaves the
      // previous reporter in place.
      ActivityReporter = activityReporter;

      return Execute(toolCallId, toolArgs, undoGroup, turnContext);
    }

  }

}
