using Zaldaren;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using ElbeLia.AI.Chat.Agents;
using ElbeLia.AI.Chat.Commands;
using ElbeLia.AI.Chat.Dev;
using ElbeLia.AI.Chat.Dev.Commands;
using ElbeLia.AI.Chat.Errors;
using ElbeLia.AI.Chat.Tools;
using ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;
using Microsoft.VisualStudio.Threading;
using Zaldaren.Design;
using Zaldaren.ThreeSixty.Model.AI;
using Zaldaren.Undo;
using Zaldaren.Wpf;

namespace ElbeLia.AI.Chat.UI.ViewModel;

/// <summary>
/// The chat panel: the bubbles of the conversation, the prompt box with its history and attachments, and
/// the agency the chat uses. A prompt goes to the chat manager, which writes the assistant's answer, its
/// activity and its tool cards back through this view model.
/// </summary>
internal sealed class ChatControlViewModel : NotifyPropertyChangedSource, IChatControlViewModel, IChatMessageService
{
    private const string TriggeredFromSidebar = "chat_sidebar";
    private const int SupportedAttachments = 4;

    private readonly IChatManager chatManager;
    private readonly IAgencyManager agencyManager;
    private readonly IChatCommandService chatCommandService;
    private readonly IPromptHistory promptHistory;
    private readonly ToolViewModelFactory toolViewModelFactory;
    private readonly IUndoManagerProvider undoManagerProvider;
    private readonly IChatAnalyticsReporter analyticsReporter;
    private readonly JoinableTaskFactory jtf;
    private readonly DevCommandService devCommandService;
    private readonly Stack<string> watermarks = new();
    private readonly List<IReadOnlyCollection<IChatAttachment>> attachmentHistory = [];
    private readonly object debugItemsLock = new();
    private readonly List<DebugItem> debugItems = [];
    private string chatId = Guid.NewGuid().ToString("D");
    private AssistantBubbleViewModel currentBubble;
    private CancellationTokenSource turnCancellation;
    private string userPrompt = string.Empty;
    private string inputWatermarkText;
    private bool isBusy;
    private bool initialMessageStarted;

    public ChatControlViewModel(
        IChatManager chatManager,
        IAgencyManager agencyManager,
        IChatCommandService chatCommandService,
        IPromptHistory promptHistory,
        ToolViewModelFactory toolViewModelFactory,
        IUndoManagerProvider undoManagerProvider,
        IChatAnalyticsReporter analyticsReporter,
        JoinableTaskFactory jtf)
    {
        this.chatManager = chatManager;
        this.agencyManager = agencyManager;
        this.chatCommandService = chatCommandService;
        this.promptHistory = promptHistory;
        this.toolViewModelFactory = toolViewModelFactory;
        this.undoManagerProvider = undoManagerProvider;
        this.analyticsReporter = analyticsReporter;
        this.jtf = jtf;
        devCommandService = new DevCommandService(this, chatManager, agencyManager);
        Progress = new ImmediateProgress<ChatCompletionChunk>(chunk =>
        {
            if (!string.IsNullOrEmpty(chunk?.Content))
            {
                currentBubble?.AppendMessage(chunk.Content);
                RequestScrollToBottom();
            }
        });
        SendCommand = new AsyncCommand(SendPromptAsync);
        CancelCommand = new Command(() => turnCancellation?.Cancel(), () => IsBusy);
        agencyManager.CurrentAgencyChanged += (_, _) =>
        {
            NotifyPropertyChanged(nameof(CurrentAgency));
            NotifyPropertyChanged(nameof(IsWriterAgency));
            AgencyComboBoxRefreshRequested?.Invoke(this, EventArgs.Empty);
        };
    }

    public event EventHandler NotifyScrollToBottom;
    public event EventHandler NotifySmoothScrollToBottom;
    public event EventHandler ChatCompleted;
    public event EventHandler<TextBoxFocusRequestedArgs> TextBoxFocusRequested;
    public event EventHandler LanguageSwitchFocusRequested;
    public event EventHandler AgencyComboBoxRefreshRequested;
    public event EventHandler UserChatSubmitted;

    /// <summary>
    /// The conversation as the panel shows it: the user's, the assistant's, the error and the developer bubbles.
    /// </summary>
    public ObservableCollection<ChatBubble> Bubbles { get; } = new();

    /// <summary>
    /// The images attached to the next prompt.
    /// </summary>
    public ObservableCollection<ChatAttachmentViewModel> Attachments { get; } = new();

    public IReadOnlyCollection<IReadOnlyCollection<IChatAttachment>> AttachmentHistory => attachmentHistory;

    public IReadOnlyList<DebugItem> DebugItems
    {
        get
        {
            lock (debugItemsLock)
            {
                return [.. debugItems];
            }
        }
    }

    public ICommand SendCommand { get; }

    public ICommand CancelCommand { get; }

    public IProgress<ChatCompletionChunk> Progress { get; }

    public Func<bool> ChatControlVisible { get; set; }

    public bool IsViewAtBottom { get; set; } = true;

    public List<Agency> Agencies => agencyManager.Agencies;

    public Agency CurrentAgency
    {
        get => agencyManager.CurrentAgency;
        set => agencyManager.CurrentAgency = value;
    }

    public bool IsWriterAgency => CurrentAgency?.FindKnownAgent(KnownAgent.Writer) != null;

    public bool IsDisplayingPrimaryLanguage => watermarks.Count == 0;

    /// <summary>
    /// The text of the prompt box.
    /// </summary>
    public string UserPrompt
    {
        get => userPrompt;
        set => SetField(ref userPrompt, value ?? string.Empty);
    }

    /// <summary>
    /// The hint the prompt box shows while empty; null for its own.
    /// </summary>
    public string InputWatermarkText
    {
        get => inputWatermarkText;
        private set => SetField(ref inputWatermarkText, value);
    }

    /// <summary>
    /// True while a turn runs.
    /// </summary>
    public bool IsBusy
    {
        get => isBusy;
        private set
        {
            if (SetField(ref isBusy, value))
            {
                NotifyPropertyChanged(nameof(CanAcceptPrompt));
            }
        }
    }

    public bool CanAcceptPrompt => !IsBusy;

    public int MaxSupportedAttachments => SupportedAttachments;

    public async Task InitializeAgenciesAsync()
    {
        if (!agencyManager.IsAgencyManagerReady)
        {
            var agency = await agencyManager.GetInitialAgencyAsync().ConfigureAwait(true);
            agencyManager.CurrentAgency ??= agency;
        }

        NotifyPropertyChanged(nameof(Agencies));
        AgencyComboBoxRefreshRequested?.Invoke(this, EventArgs.Empty);
    }

    public void EnsureInitialMessage()
    {
        if (initialMessageStarted || Bubbles.Count > 0)
        {
            return;
        }

        initialMessageStarted = true;
        var bubble = AddAssistantBubble();
        bubble.IsResponding = true;
        jtf.RunAsync(async () =>
        {
            try
            {
                var initialMessage = await chatManager.GetInitialMessageAsync(this).ConfigureAwait(false);
                bubble.Message = string.IsNullOrEmpty(initialMessage.ExperimentalAgentsMessage)
                    ? initialMessage.WelcomeMessage
                    : initialMessage.WelcomeMessage + Environment.NewLine + Environment.NewLine + initialMessage.ExperimentalAgentsMessage;
            }
            catch (Exception exception) when (exception is not OperationCanceledException)
            {
                bubble.Message = ToErrorMessage(exception);
            }
            finally
            {
                bubble.IsResponding = false;
            }
        }).Forget();
    }

    public bool ToPreviousPrompt(string currentText)
    {
        var previous = promptHistory.ToPrevious(currentText);
        if (previous == null)
        {
            return false;
        }

        UserPrompt = previous;
        return true;
    }

    public bool ToNextPrompt()
    {
        var next = promptHistory.ToNext();
        if (next == null)
        {
            return false;
        }

        UserPrompt = next;
        return true;
    }

    /// <summary>
    /// Sends what the prompt box holds: a developer or chat command is run here, anything else goes to the
    /// assistant with the attached images.
    /// </summary>
    public async Task SendPromptAsync()
    {
        var prompt = UserPrompt.Trim();
        if (prompt.Length == 0 || !CanAcceptPrompt)
        {
            return;
        }

        UserPrompt = string.Empty;
        promptHistory.AddPrompt(prompt);
        if (devCommandService.Check(prompt) || chatCommandService.TryHandle(prompt, this))
        {
            return;
        }

        IReadOnlyList<byte[]> images = null;
        if (Attachments.Count > 0)
        {
            attachmentHistory.Add([.. Attachments]);
            images = Attachments.Select(attachment => attachment.FullSizeImageBytes).ToList();
            Attachments.Clear();
        }

        await SendChatMessageAsync(prompt, prompt, KnownAgent.None, images).ConfigureAwait(true);
    }

    public async Task SendChatMessageAsync(string displayPrompt, string chatPrompt, KnownAgent knownAgent = KnownAgent.None,
        IReadOnlyList<byte[]> imageAttachments = null, bool skipInitialTaskLaunchAnalytics = false,
        IDictionary<string, object> customPromptAnalytics = null)
    {
        var skipTriage = false;
        if (knownAgent != KnownAgent.None && agencyManager.GetKnownAgent(knownAgent) is { } agent)
        {
            agencyManager.CurrentAgent = agent;
            skipTriage = true;
        }

        UserChatSubmitted?.Invoke(this, EventArgs.Empty);
        Bubbles.Add(new UserBubbleViewModel { Message = displayPrompt });
        await RunTurnAsync(chatPrompt, imageAttachments, skipInitialTaskLaunchAnalytics, customPromptAnalytics, skipTriage, false)
            .ConfigureAwait(true);
    }

    public void SetInputWatermarkText(string watermark)
    {
        watermarks.Push(InputWatermarkText);
        InputWatermarkText = watermark;
    }

    public void RestoreInputWatermarkText()
    {
        if (watermarks.Count > 0)
        {
            InputWatermarkText = watermarks.Pop();
        }
    }

    public void TrackAiTaskLaunched(string taskType, string taskResourceType, string triggeredFrom) =>
        analyticsReporter.TrackAiTaskLaunched(taskType, taskResourceType, triggeredFrom);

    /// <summary>
    /// Lets triage choose the agent of the next prompt again.
    /// </summary>
    public void ResetAgent() => agencyManager.CurrentAgent = null;

    public void AddAttachmentFromImage(System.Drawing.Image image, string sourceShapeId = null) =>
        AddAttachment(new ChatAttachmentViewModel(image, sourceShapeId));

    public void AddAttachment(System.Drawing.Image image, string filePath) =>
        AddAttachment(new ChatAttachmentViewModel(image, null, filePath));

    public void FocusTextBox(bool cursorToEnd) =>
        TextBoxFocusRequested?.Invoke(this, new TextBoxFocusRequestedArgs(cursorToEnd));

    public void FocusAfterLanguageSwitch() => LanguageSwitchFocusRequested?.Invoke(this, EventArgs.Empty);

    public IProgress<ChatActivity> CreateActivityReporter()
    {
        var bubble = currentBubble;
        return new ImmediateProgress<ChatActivity>(activity =>
        {
            if (bubble != null)
            {
                bubble.ActivityText = activity?.Text;
            }
        });
    }

    public void HandleDebugMessage(DebugItem debugItem)
    {
        lock (debugItemsLock)
        {
            debugItems.Add(debugItem);
        }
    }

    /// <summary>
    /// The model's text of one call; streamed text is already in the bubble, other text is added to it.
    /// </summary>
    public void HandleMessageReceived(string content)
    {
        if (currentBubble == null || string.IsNullOrEmpty(content) ||
            currentBubble.GetStoredMessage().EndsWith(content, StringComparison.Ordinal))
        {
            return;
        }

        currentBubble.AppendMessage(content);
        RequestScrollToBottom();
    }

    public string CurrentCompletionId { get; private set; }

    public void SetCurrentCompletionId(string completionId) => CurrentCompletionId = completionId;

    public void ReportFirstToolCall()
    {
        if (currentBubble != null)
        {
            currentBubble.ActivityText = ChatActivity.Working.Text;
        }
    }

    public Task SetCurrentAssistantMessageAsync(string message, CancellationToken cancellationToken)
    {
        EnsureCurrentBubble().Message = message;
        RequestScrollToBottom();
        return Task.CompletedTask;
    }

    public Task AppendCurrentAssistantMessageAsync(string delta, CancellationToken cancellationToken)
    {
        EnsureCurrentBubble().AppendMessage(delta);
        RequestScrollToBottom();
        return Task.CompletedTask;
    }

    public Task<string> NotifyAssistantMessageAppendsCompleteAsync(CancellationToken cancellationToken) =>
        Task.FromResult(currentBubble?.GetStoredMessage() ?? string.Empty);

    public bool CanShowToolResult(IToolResult toolResult) => toolViewModelFactory.CanCreate(toolResult);

    public async Task SetToolResultAsync(IToolResult toolResult, IUndoGroup undoGroup)
    {
        if (toolViewModelFactory.FromToolResult(toolResult, undoGroup) is not { } toolViewModel)
        {
            return;
        }

        await jtf.SwitchToMainThreadAsync();
        switch (toolViewModel)
        {
            case INeedsInitialization initialization:
                initialization.Initialize();
                break;
            case INeedsAsyncInitialization asyncInitialization:
                await asyncInitialization.InitializeAsync().ConfigureAwait(true);
                break;
        }

        EnsureCurrentBubble().ToolViewModels.Add(toolViewModel);
        RequestScrollToBottom();
    }

    /// <summary>
    /// A result of a tool that groups its results goes into the card of the group already shown in this
    /// turn's bubble, or opens that card.
    /// </summary>
    public async Task AddToGroupedResultAsync(IToolResult toolResult, IUndoGroup undoGroup)
    {
        if (currentBubble?.ToolViewModels.OfType<IGroupedResultToolViewModel>().LastOrDefault() is { } group)
        {
            await jtf.SwitchToMainThreadAsync();
            await group.AddToolResultAsync(toolResult).ConfigureAwait(true);
            return;
        }

        await SetToolResultAsync(toolResult, undoGroup).ConfigureAwait(true);
    }

    public void AddDevBubble(string message, bool isError) =>
        Bubbles.Add(isError ? new ErrorBubbleViewModel { Message = message } : new DevBubbleViewModel { Message = message });

    /// <summary>
    /// Starts a new chat: the conversation, its memory and the pending images go.
    /// </summary>
    public void ClearChat()
    {
        turnCancellation?.Cancel();
        chatManager.ClearChats();
        Bubbles.Clear();
        Attachments.Clear();
        attachmentHistory.Clear();
        currentBubble = null;
        initialMessageStarted = false;
        chatId = Guid.NewGuid().ToString("D");
        EnsureInitialMessage();
    }

    public void ClearFirst(int count) => chatManager.ClearFirst(count);

    public void ClearLast(int count) => chatManager.ClearLast(count);

    /// <summary>
    /// The assistant forgets the conversation; the panel keeps showing it.
    /// </summary>
    public void WipeMemory() => chatManager.ClearChats();

    public async Task ApplyDeferredToolCallAsync(DeferredToolCall call)
    {
        if (!CanAcceptPrompt)
        {
            return;
        }

        IsBusy = true;
        try
        {
            AddAssistantBubble();
            using var undoGroup = await undoManagerProvider.UndoManager.BeginUndoGroupingOnMainAsync(call.ToolName)
                .ConfigureAwait(true);
            var result = await chatManager.ExecuteDeferredToolCallAsync(call, undoGroup, CreateActivityReporter())
                .ConfigureAwait(true);
            if (result != null && CanShowToolResult(result))
            {
                await SetToolResultAsync(result, undoGroup).ConfigureAwait(true);
            }
        }
        finally
        {
            EndTurn();
        }
    }

    public void SetUserPromptText(string text, bool submit)
    {
        UserPrompt = text;
        if (submit)
        {
            jtf.RunAsync(SendPromptAsync).Forget();
        }
        else
        {
            FocusTextBox(true);
        }
    }

    public Task AddLocalReplyAsync(string userMessage, string reply)
    {
        Bubbles.Add(new UserBubbleViewModel { Message = userMessage });
        AddAssistantBubble().Message = reply;
        chatManager.AddLocalExchange(userMessage, reply);
        RequestScrollToBottom();
        return Task.CompletedTask;
    }

    /// <summary>
    /// One turn of the assistant in a new bubble; when it ends on a confirmed switch of chat mode, the
    /// request it was asked before the switch runs again in the new mode.
    /// </summary>
    private async Task RunTurnAsync(string chatPrompt, IReadOnlyList<byte[]> imageAttachments, bool skipInitialTaskLaunchAnalytics,
        IDictionary<string, object> customPromptAnalytics, bool skipTriage, bool isModeSwitchRetry)
    {
        IsBusy = true;
        var bubble = AddAssistantBubble();
        bubble.IsResponding = true;
        bubble.ActivityText = ChatActivity.Thinking.Text;
        turnCancellation = new CancellationTokenSource();
        CompleteChatResult result = null;
        try
        {
            result = await chatManager.CompleteChatAsync(chatId, chatPrompt, this, imageAttachments, skipInitialTaskLaunchAnalytics,
                    customPromptAnalytics, skipTriage, isModeSwitchRetry, cancellationToken: turnCancellation.Token)
                .ConfigureAwait(true);
        }
        catch (OperationCanceledException)
        {
        }
        catch (Exception exception)
        {
            Bubbles.Add(new ErrorBubbleViewModel { Message = ToErrorMessage(exception) });
        }
        finally
        {
            EndTurn();
        }

        if (result?.SwitchToModeId is { } modeId && CurrentAgency is { } agency)
        {
            agency.CurrentTriageMode = modeId;
            if (!string.IsNullOrEmpty(result.FollowUpUserPrompt))
            {
                await RunTurnAsync(result.FollowUpUserPrompt, null, true, null, false, true).ConfigureAwait(true);
            }
        }
    }

    private void EndTurn()
    {
        if (currentBubble != null)
        {
            currentBubble.IsResponding = false;
            currentBubble.ActivityText = null;
        }

        turnCancellation?.Dispose();
        turnCancellation = null;
        IsBusy = false;
        RequestScrollToBottom();
        ChatCompleted?.Invoke(this, EventArgs.Empty);
    }

    private AssistantBubbleViewModel AddAssistantBubble()
    {
        foreach (var bubble in Bubbles)
        {
            bubble.IsLatestMessage = false;
        }

        currentBubble = new AssistantBubbleViewModel();
        Bubbles.Add(currentBubble);
        return currentBubble;
    }

    private AssistantBubbleViewModel EnsureCurrentBubble() => currentBubble ?? AddAssistantBubble();

    private void AddAttachment(ChatAttachmentViewModel attachment)
    {
        if (Attachments.Count < MaxSupportedAttachments)
        {
            Attachments.Add(attachment);
        }
    }

    private void RequestScrollToBottom()
    {
        if (IsViewAtBottom)
        {
            NotifyScrollToBottom?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// The words the chat shows for a turn that failed.
    /// </summary>
    internal static string ToErrorMessage(Exception exception) => exception switch
    {
        UnexpectedFinishException { FinishReason: ChatFinishReason.ContentFilter } => ErrorMessages.ContentFilterError,
        UnexpectedFinishException { FinishReason: ChatFinishReason.Length } => ErrorMessages.LengthLimitError,
        UnauthorizedAccessException => ErrorMessages.UnauthorizedError,
        HttpRequestException or WebException => ErrorMessages.NetworkError,
        _ => ErrorMessages.GenericError,
    };

    /// <summary>
    /// A prompt of the user.
    /// </summary>
    internal sealed class UserBubbleViewModel : ChatBubble
    {
    }

    /// <summary>
    /// A failed turn or a developer command's error.
    /// </summary>
    internal sealed class ErrorBubbleViewModel : ChatBubble
    {
    }

    /// <summary>
    /// A developer command's answer.
    /// </summary>
    internal sealed class DevBubbleViewModel : ChatBubble
    {
    }

    /// <summary>
    /// Reports on the reporting thread.
    /// </summary>
    private sealed class ImmediateProgress<T>(Action<T> report) : IProgress<T>
    {
        public void Report(T value) => report(value);
    }
}
