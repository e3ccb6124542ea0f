/*
 * Presents the summary generator's choice between a prebuilt layout and a blank slide, and
 * supplies the localized prompt, button and watermark strings to its base class. Both option
 * handlers pass through SubmitLayout, which returns a pair: a user-facing prompt chosen by the
 * content type, and a second string built by formatting the enum value into a resource template.
 */
using Design = Zaldaren.Design;
using ElbeLia.AI.Chat.Tools.ContentGenerators.Results;
using Zaldaren.Undo;
using Resources = ElbeLia.AI.Properties.Resources;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels.GenerateSummary;

internal class GenerateSummaryChooseContentTypeToolViewModel : ChooseContentTypeToolViewModelBase
{
    public override string FullMessage => Resources.GenerateSummaryChooseLayoutFullMessage;

    public override string ShortMessage => Resources.GenerateSummaryChooseLayoutShortMessage;

    public override string Option1ButtonText => Resources.GenerateSummaryChooseLayoutPrebuiltButton;

    public override string Option2ButtonText => Resources.GenerateSummaryChooseLayoutBlankSlideButton;

    protected override string WatermarkText => Resources.GenerateSummaryChooseLayoutInputWatermark;

    public override bool ShowBorder => false; // override default behaviour

    public override string Title => string.Empty; // Override default behaviour of using Tool viewmodel title.

    public GenerateSummaryChooseContentTypeToolViewModel(GenerateSummaryChooseContentTypeToolResult toolResult, IChatMessageService chatMessageService, Zaldaren.Design.UI.IStorylineContext storylineContext, IUndoGroup undoGroup)
    : base(chatMessageService, storylineContext, undoGroup)
    {
    }

    protected override (string message, string messageShort) Option1Submitted() =>
        this.SubmitLayout(Tools.ContentGenerators.Args.SummaryContentType.PrebuiltLayout);

    protected override (string message, string messageShort) Option2Submitted() =>
        this.SubmitLayout(Tools.ContentGenerators.Args.SummaryContentType.BlankSlide);

    /// <summary>
    /// Only BlankSlide is tested, so every other value, PrebuiltLayout included, gets the prebuilt
    /// prompt. The pair is returned by position, so the display text fills the base's message slot
    /// and the formatted text fills messageShort.
    /// </summary>
    private (string TextToDisplay, string TextToSend) SubmitLayout(Tools.ContentGenerators.Args.SummaryContentType layoutType)
    {
        string displayText = layoutType == Tools.ContentGenerators.Args.SummaryContentType.BlankSlide
            ? Resources.GenerateSummaryChooseLayoutDisplayPromptBlank
            : Resources.GenerateSummaryChooseLayoutDisplayPromptPrebuilt;

        // string.Format renders the enum by its name, so a blank slide inserts "BlankSlide" into
        // the template.
        string hiddenText = string.Format(Resources.GenerateSummaryChooseLayoutHiddenPromptFormatString, layoutType);

        return (displayText, hiddenText);
    }
}
