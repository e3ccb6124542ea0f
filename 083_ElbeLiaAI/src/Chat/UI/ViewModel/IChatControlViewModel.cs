using System;
using System.Threading;
using System.Threading.Tasks;
using ElbeLia.AI.Chat.Agents;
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

    /// <summary>
    /// Raised when the chat should show its last message (at once, or scrolled there smoothly).
    /// </summary>
    event EventHandler NotifyScrollToBottom;

    event EventHandler NotifySmoothScrollToBottom;

    /// <summary>
    /// Raised when a turn has ended.
    /// </summary>
    event EventHandler ChatCompleted;

    event EventHandler<TextBoxFocusRequestedArgs> TextBoxFocusRequested;

    event EventHandler LanguageSwitchFocusRequested;

    /// <summary>
    /// Raised when the agency list or the current agency changed, so the panel's agency box shows it.
    /// </summary>
    event EventHandler AgencyComboBoxRefreshRequested;

    /// <summary>
    /// Tells whether the panel is shown; set by the panel.
    /// </summary>
    Func<bool> ChatControlVisible { get; set; }

    Agency CurrentAgency { get; set; }

    /// <summary>
    /// Whether the chat is scrolled to its end; set by the panel.
    /// </summary>
    bool IsViewAtBottom { get; set; }

    /// <summary>
    /// Loads the agencies the first time the panel is shown.
    /// </summary>
    Task InitializeAgenciesAsync();

    /// <summary>
    /// Starts the welcome message when the chat shows nothing yet.
    /// </summary>
    void EnsureInitialMessage();

    /// <summary>
    /// Puts the prompt sent before into the prompt box; false when there is none.
    /// </summary>
    bool ToPreviousPrompt(string currentText);

    /// <summary>
    /// Puts the prompt sent after the one shown into the prompt box; false when the box already shows the newest.
    /// </summary>
    bool ToNextPrompt();
}
