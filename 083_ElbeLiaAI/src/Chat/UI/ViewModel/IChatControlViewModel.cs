using System;
using System.Threading;
using System.Threading.Tasks;
using ElbeLia.AI.Chat.Dev;
using ElbeLia.AI.Chat.Tools;
using Zaldaren.ThreeSixty.Model.AI;
using Zaldaren.Undo;

namespace ElbeLia.AI.Chat.UI.ViewModel;

/// <summary>
/// What the chat turn (<see cref="ChatManager"/>) and the chat commands see of the chat panel: the
/// assistant's bubble being written, tool results, activity, the prompt box and the developer log.
/// </summary>
internal interface IChatControlViewModel
{
    /// <summary>
    /// Receives the streamed chunks of the model's answer.
    /// </summary>
    IProgress<ChatCompletionChunk> Progress { get; }

    /// <summary>
    /// Reports what the assistant is doing (thinking, running a tool ...) to the panel.
    /// </summary>
    IProgress<ChatActivity> CreateActivityReporter();

    void HandleDebugMessage(DebugItem debugItem);

    void HandleMessageReceived(string? content);

    void SetCurrentCompletionId(string? completionId);

    void ReportFirstToolCall();

    Task SetCurrentAssistantMessageAsync(string message, CancellationToken cancellationToken);

    Task AppendCurrentAssistantMessageAsync(string delta, CancellationToken cancellationToken);

    /// <summary>
    /// Waits for the appends queued so far and returns the assistant's bubble text.
    /// </summary>
    Task<string> NotifyAssistantMessageAppendsCompleteAsync(CancellationToken cancellationToken);

    bool CanShowToolResult(IToolResult toolResult);

    Task SetToolResultAsync(IToolResult toolResult, IUndoGroup undoGroup);

    Task AddToGroupedResultAsync(IToolResult toolResult, IUndoGroup undoGroup);

    void AddDevBubble(string message, bool isError);

    void ClearChat();

    void ClearFirst(int count);

    void ClearLast(int count);

    void WipeMemory();

    void FocusTextBox(bool selectAll);

    /// <summary>
    /// Whether the panel takes a new prompt now (a link's prompt or reply is sent only then).
    /// </summary>
    bool CanAcceptPrompt { get; }

    /// <summary>
    /// Runs a tool call held back from an earlier turn (a link in the chat applies it).
    /// </summary>
    Task ApplyDeferredToolCallAsync(DeferredToolCall call);

    /// <summary>
    /// Puts a link's prompt into the prompt box, sending it when submit is set.
    /// </summary>
    void SetUserPromptText(string text, bool submit);

    /// <summary>
    /// Adds a link's canned exchange to the chat without asking the model.
    /// </summary>
    Task AddLocalReplyAsync(string userMessage, string reply);

    /// <summary>
    /// Gives the prompt box the focus back after a language link switched the display language.
    /// </summary>
    void FocusAfterLanguageSwitch();

    /// <summary>
    /// How many images one prompt can carry.
    /// </summary>
    int MaxSupportedAttachments { get; }

    /// <summary>
    /// Attaches a pasted or dropped image to the next prompt; the file path is null for an image from the clipboard.
    /// </summary>
    void AddAttachment(System.Drawing.Image image, string? filePath);
}
