/*
 * Shared view-model for the question preview cards in the chat. A derived class builds workflow
 * data and calls GetReturnDataAsync, which runs the AI block-generation workflow and shows the
 * returned preview. It also stores the response, the workflow data and this view-model as a
 * history entry and keeps that entry's guid in historyDataGuid. The Generate, Replace and Insert
 * Below commands send a chat message whose hidden part embeds that guid, so a follow-up tool can
 * find the stored preview. On construction the card takes over the input watermark; the first
 * submission, by command or typed chat, restores the watermark and unsubscribes.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Zaldaren.Design.Ai;
using Zaldaren.Design.UI;
using Zaldaren.Model;
using ElbeLia.AI.Chat.Agents;
using ElbeLia.AI.Chat.ContentGeneration;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.ContentGenerators.Results;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Undo;
using Zaldaren.Wpf;
using Microsoft.VisualStudio.Threading;
using ElbeLia.AI.Properties;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels.GenerateQuestion;

internal abstract class GenerateQuestionIterationViewModelBase : ToolViewModelBase, IMessageControlViewModel, IProgress<AiConnectBlockGenerationWorkflowResponseChunk>
{
    private readonly JoinableTaskFactory jtf;
    private readonly IAiConnect aiConnect;
    private readonly IChatMessageService chatMessageService;

    private string message;
    private bool messageVisible;
    private bool working;
    private bool questionPreviewVisible;
    private bool headerVisible;
    /// <summary>
    /// Starts in new-question mode; switching to modify mode swaps the visible insert button for
    /// the modify button.
    /// </summary>
    private QuestionIterationMode mode = QuestionIterationMode.NewQuestionIteration;

    public ICommand GenerateCommand { get; }
    public ICommand ReplaceCommand { get; }
    public ICommand InsertBelowCommand { get; }
    public string Message
    {
        get => message;
        set => SetField(ref message, value);
    }

    public bool IsMessageTabStoppable => false;
    public bool MessageVisible
    {
        get => messageVisible;
        set => SetField(ref messageVisible, value);
    }

    public bool IsWorking
    {
        get => working;
        set
        {
            // IsStatusShimmering only mirrors this value, so its change is raised here too.
            if (SetField(ref working, value))
            {
                OnPropertyChanged(nameof(IsStatusShimmering));
            }
        }
    }

    public bool IsStatusShimmering => IsWorking;

    /// <summary>
    /// Reads the Windows client-area animation setting on each get.
    /// </summary>
    public bool ActivityAnimationEnabled => SystemParameters.ClientAreaAnimation;
    public QuestionPreviewViewModel Preview { get; } = new();
    public bool QuestionPreviewVisible
    {
        get => questionPreviewVisible;
        set => SetField(ref questionPreviewVisible, value);
    }

    public bool HeaderVisible
    {
        get => headerVisible;
        set => SetField(ref headerVisible, value);
    }
    public override bool ShowBorder => false;
    public override string Title => string.Empty;
    public bool InsertButtonVisible => Mode == QuestionIterationMode.NewQuestionIteration;
    public bool ModifyButtonVisible => Mode == QuestionIterationMode.ModifyQuestionIteration;

    public QuestionIterationMode Mode
    {
        get => mode;
        set
        {
            // The two derived button flags are notified only when the mode actually changes.
            if (SetField(ref mode, value))
            {
                NotifyPropertiesChanged(nameof(InsertButtonVisible), nameof(ModifyButtonVisible));
            }
        }
    }

    /// <summary>
    /// Guid of the history entry this card last added; it goes into the hidden prompts and stays
    /// empty until a preview is stored.
    /// </summary>
    protected Guid historyDataGuid;

    protected ProjectModelHelper ProjectModelHelper { get; }

    protected QuestionIterationHistoryService QuestionIterationHistoryService { get; }

    protected IAiContentExporter AiContentExporter { get; }

    protected IErrorReporter ErrorReporter { get; }
    protected ToolResult ToolResult { get; }

    protected GenerateQuestionIterationViewModelBase(
        JoinableTaskFactory jtf,
        IAiConnect aiConnect,
        ProjectModelHelper projectModelHelper,
        IChatMessageService chatMessageService,
        QuestionIterationHistoryService questionIterationHistoryService,
        IAiContentExporter aiContentExporter,
        IErrorReporter errorReporter,
        IStorylineContext storylineContext,
        ToolResult toolResult,
        IUndoGroup undoGroup)
        : base(storylineContext, undoGroup)
    {
        this.jtf = jtf;
        this.aiConnect = aiConnect;
        this.chatMessageService = chatMessageService;
        ProjectModelHelper = projectModelHelper;
        QuestionIterationHistoryService = questionIterationHistoryService;
        AiContentExporter = aiContentExporter;
        ErrorReporter = errorReporter;
        ToolResult = toolResult;

        // The watermark and the submission handler stay in place until Submitted runs.
        chatMessageService.SetInputWatermarkText(Resources.AdditionalDirectionsInputWatermark);
        chatMessageService.UserChatSubmitted += ChatMessageService_UserChatSubmitted;

        // Each command gives a visible prompt and a format string whose placeholder receives
        // historyDataGuid; Generate and Insert Below share the visible prompt but differ in the
        // hidden one.
        GenerateCommand = new AsyncCommand(async () =>
        {
            await SubmitAsync(Resources.GenerateQuestionDisplayPrompt, Resources.GenerateQuestionHiddenPromptFormatString).ConfigureAwait(false);
        });

        ReplaceCommand = new AsyncCommand(async () =>
        {
            await SubmitAsync(Resources.GenerateAndReplaceQuestionDisplayPrompt, Resources.GenerateAndReplaceQuestionHiddenPromptFormatString).ConfigureAwait(false);
        });

        InsertBelowCommand = new AsyncCommand(async () =>
        {
            await SubmitAsync(Resources.GenerateQuestionDisplayPrompt, Resources.GenerateInsertAfterQuestionHiddenPromptFormatString).ConfigureAwait(false);
        });
    }

    private async Task SubmitAsync(string displayPrompt, string hiddenPromptFormatString)
    {
        // Detaches from chat submissions before sending, so this card no longer reacts to later
        // ones.
        Submitted();

        // A Guid formats the same under any culture, so the current-culture Format is enough here.
        await chatMessageService.SendChatMessageAsync(
            displayPrompt,
            string.Format(hiddenPromptFormatString, historyDataGuid)).ConfigureAwait(false);
    }

    public void NotifyQuestionGenerated()
    {
        QuestionPreviewVisible = false;
        MessageVisible = false;
    }

    /// <summary>
    /// Progress chunks are ignored; only the final response of the awaited call is used.
    /// </summary>
    void IProgress<AiConnectBlockGenerationWorkflowResponseChunk>.Report(AiConnectBlockGenerationWorkflowResponseChunk value)
    {
        //do nothing.
    }

    protected async Task<GenerateQuestionIterationPreviewReturnValue> GetReturnDataAsync(
        GetBlockGenerationWorkflowDataResult blockGenerationWorkflowData,
        string originalQuestionSlideId)
    {
        // Failed workflow data skips the AI call and adds no history entry.
        if (!blockGenerationWorkflowData.Success)
        {
            return new GenerateQuestionIterationPreviewReturnValue
            {
                Success = false,
                FailureMessage = blockGenerationWorkflowData.FailureMessage
            };
        }

        var response = await GenerateQuestionIterationPreviewAsync(blockGenerationWorkflowData.WorkflowData).ConfigureAwait(false);

        // historyDataGuid is overwritten with the guid of the new entry, so the commands always
        // refer to this card's newest iteration.
        historyDataGuid = QuestionIterationHistoryService.AddHistoryItem(
            new QuestionIterationHistoryData(
                response,
                blockGenerationWorkflowData.WorkflowData,
                this,
                originalQuestionSlideId));

        return new GenerateQuestionIterationPreviewReturnValue
        {
            QuestionIterationGuid = historyDataGuid,
            Success = true,
            PromptToUser = Message
        };
    }

    private async Task<AiConnectBlockGenerationWorkflowResponseChunk> GenerateQuestionIterationPreviewAsync(AiConnectBlockGenerationWorkflowData blockGenerationWorkflowData)
    {
        // Puts the card into a working state before the call: preview and header hidden, status
        // message shown.
        QuestionPreviewVisible = false;
        HeaderVisible = false;
        IsWorking = true;
        MessageVisible = true;
        Message = Resources.GeneratingAiQuestionPreviewMessage;

        var questionsResponse = await aiConnect.BlockGenerationWorkflowAsync(
            blockGenerationWorkflowData,
            this,
            System.Threading.CancellationToken.None).ConfigureAwait(false);

        // These two are set before the switch, possibly off the main thread because of
        // ConfigureAwait(false).
        IsWorking = false;
        Message = Resources.ReviseQuestionMessage;
        // The preview update and the visibility changes run on the main thread.
        await jtf.SwitchToMainThreadAsync();
        Preview.Update(questionsResponse.Response.PreviewContent);
        QuestionPreviewVisible = true;
        HeaderVisible = true;
        return questionsResponse;
    }

    /// <summary>
    /// A typed chat submission also ends the card's hold on the watermark.
    /// </summary>
    private void ChatMessageService_UserChatSubmitted(object sender, EventArgs e) => Submitted();

    private void Submitted()
    {
        chatMessageService.RestoreInputWatermarkText();
        chatMessageService.UserChatSubmitted -= ChatMessageService_UserChatSubmitted;
    }
}
