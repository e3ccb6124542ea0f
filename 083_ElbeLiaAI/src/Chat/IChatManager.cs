/*
 * Drives a chat session: builds the opening message for a view model, completes a user prompt with
 * optional images and flags, and runs deferred tool calls inside a caller's undo group with
 * progress reporting. It also exposes the history read-only, adds local exchanges, records result
 * changes, and clears all or part of the chats.
 */
using ElbeLia.AI.Chat.Agents;
using ElbeLia.AI.Chat.Context;
using ElbeLia.AI.Chat.Tools;
using ElbeLia.AI.Chat.UI.ViewModel;
using Zaldaren.Undo;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat;

internal interface IChatManager
{
    IReadOnlyList<Zaldaren.ThreeSixty.Model.AI.ChatMessage> ChatHistory { get; }
    Task<ChatInitialMessage> GetInitialMessageAsync(IChatControlViewModel chatControlViewModel, CancellationToken cancellationToken = default);
    /// <summary>
    /// Every flag defaults to false and turnContext and customPromptAnalytics to null, so a plain
    /// call needs only the chat id, the prompt and the view model.
    /// </summary>
    Task<CompleteChatResult> CompleteChatAsync(string chatId, string userPrompt, IChatControlViewModel chatControlViewModel, IReadOnlyList<byte[]> imageAttachments = null, bool skipInitialTaskLaunchAnalytics = false, IDictionary<string, object> customPromptAnalytics = null, bool skipTriageForKnownAgent = false, bool isModeSwitchRetry = false, ChatTurnContext turnContext = null, CancellationToken cancellationToken = default);
    /// <summary>
    /// Unlike CompleteChatAsync, the undo group and activity reporter are required here, not
    /// optional.
    /// </summary>
    Task<IToolResult> ExecuteDeferredToolCallAsync(DeferredToolCall call, IUndoGroup undoGroup, IProgress<ChatActivity> activityReporter, ChatTurnContext turnContext = null, CancellationToken cancellationToken = default);
    void AddLocalExchange(string userMessage, string assistantMessage);
    AgentTool GetAgentTool(string toolName);
    void RecordResultChange(string toolName, string description);
    void ClearChats();
    void ClearFirst(int num);
    void ClearLast(int num);
}
