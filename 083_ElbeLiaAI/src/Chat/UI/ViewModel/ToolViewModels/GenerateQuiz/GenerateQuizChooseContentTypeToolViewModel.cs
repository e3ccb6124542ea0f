/*
 * Asks whether generated quiz content goes onto question slides or into a question bank. The
 * wording depends on whether a single question or a full quiz is being generated. Each option
 * returns its button text as the visible message and a hidden prompt built from an
 * invariant-culture format string with a fixed delivery keyword. The full message is built once,
 * in the constructor, from the current slide.
 */
using ElbeLia.AI.Chat.Context;
using System.Globalization;
using Zaldaren.Design.UI;
using ElbeLia.AI.Chat.Agents;
using ElbeLia.AI.Chat.Tools.ContentGenerators.Results;
using Zaldaren.Undo;
using ElbeLia.AI.Properties;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels.GenerateQuiz;

internal sealed class GenerateQuizChooseContentTypeToolViewModel : ChooseContentTypeToolViewModelBase
{
    /// <summary>
    /// Fixed at construction from the tool result; chooses single-question or quiz wording for the
    /// messages and the first button.
    /// </summary>
    private readonly bool isSingleQuestion;

    public override string FullMessage { get; }
    public override string ShortMessage
    {
        get
        {
            if (isSingleQuestion)
            {
                return Resources.GenerateQuestionChooseLayoutShortMessage;
            }

            return Resources.GenerateQuizChooseLayoutShortMessage;
        }
    }
    public override string Option1ButtonText
    {
        get
        {
            if (isSingleQuestion)
            {
                return Resources.GenerateQuestionChooseLayoutQuestionSlideButton;
            }

            return Resources.GenerateQuizChooseLayoutQuestionSlidesButton;
        }
    }
    /// <summary>
    /// The question bank button text is the same in both cases.
    /// </summary>
    public override string Option2ButtonText => Resources.GenerateQuizChooseLayoutQuestionBankButton;
    public override bool ShowBorder => false;
    public override string Title => string.Empty;
    protected override string WatermarkText => Resources.GenerateQuizChooseLayoutInputWatermark;

    public GenerateQuizChooseContentTypeToolViewModel(
        GenerateQuizChooseContentTypeToolResult result,
        IChatMessageService chatMessageService,
        IStorylineContext storylineContext,
        IUndoGroup undoGroup
    )
        : base(
            chatMessageService,
            storylineContext,
            undoGroup)
    {
        this.isSingleQuestion = result.IsSingleQuestion;
        // Computed once, so a later change of the current slide is not reflected.
        FullMessage = CreateFullMessage();
    }

    protected override (string message, string messageShort) Option1Submitted()
    {
        return SubmitDelivery(Option1ButtonText, "QuestionSlides");
    }

    protected override (string message, string messageShort) Option2Submitted()
    {
        return SubmitDelivery(Option2ButtonText, "QuestionBank");
    }

    private string CreateFullMessage()
    {
        if (!isSingleQuestion) //generating a full quiz or question bank
        {
            return Resources.GenerateQuizChooseLayoutFullMessage;
        }

        var currentSlide = StorylineContext.CurrentSlide;
        var currentScene = currentSlide?.Scene;

        // With no current scene, or a question bank scene, the generic message is used; otherwise
        // the slide's display name is formatted into the message.
        if (currentScene is null or Quiz.IQuestionBankScene)
        {
            return Resources.GenerateQuestionChooseLayoutFullMessage;
        }

        // currentSlide is non-null here, because a non-null scene was read from it.
        return string.Format(CultureInfo.CurrentCulture, Resources.GenerateQuestionChooseLayoutFullMessageAfterSlideFormat, currentSlide.DisplayName);
    }

    private static (string displayMessage, string hiddenMessage) SubmitDelivery(string userPrompt, string delivery)
    {
        // The invariant culture inserts the delivery keyword unchanged.
        var hiddenPrompt = string.Format(
            CultureInfo.InvariantCulture,
            Resources.GenerateQuizChooseLayoutHiddenPromptFormatString,
            delivery);
        return (userPrompt, hiddenPrompt);
    }
}
