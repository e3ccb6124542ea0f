using System;
using ElbeLia.AI.Chat.Tools.ContentGenerators.Results;
using ElbeLia.AI.Chat.UI.ViewModel.ToolResultBlocks;
using Zaldaren.Design.UI;
using Zaldaren.Undo;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;

/// <summary>
/// The card that asks the author for directions before content (a summary, a question, a quiz) is
/// generated: the block of the content type the tool's result names.
/// </summary>
internal sealed class AdditionalDirectionsToolViewModel : ToolViewModelBase, INeedsInitialization
{
    private readonly AdditionalDirectionsToolResult toolResult;

    public AdditionalDirectionsToolViewModel(AdditionalDirectionsToolResult toolResult, IChatMessageService chatMessageService,
        IStorylineContext storylineContext, IUndoGroup undoGroup)
        : base(storylineContext, undoGroup)
    {
        this.toolResult = toolResult;
        Block = new AdditionalDirectionsToolResultBlockViewModel(chatMessageService);
    }

    public override string Title => string.Empty;

    public override bool ShowBorder => false;

    public AdditionalDirectionsToolResultBlockViewModel Block { get; }

    /// <summary>
    /// The block names the content types as the older tool arguments do (the same members).
    /// </summary>
    public void Initialize() =>
        Block.SetContentType((Tools.Args.ContentGenerators.ContentGenerationType)Enum.Parse(
            typeof(Tools.Args.ContentGenerators.ContentGenerationType), toolResult.ContentType.ToString()));
}
