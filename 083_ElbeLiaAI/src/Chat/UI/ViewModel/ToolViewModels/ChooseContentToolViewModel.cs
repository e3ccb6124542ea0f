using ElbeLia.AI.Chat.UI.ViewModel.ToolResultBlocks;
using Zaldaren.Design.UI;
using Zaldaren.Undo;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;

/// <summary>
/// The card in which the author picks the scenes and slides that content is generated from: the project
/// tree block, whose choice is sent back to the chat.
/// </summary>
internal sealed class ChooseContentToolViewModel : ToolViewModelBase
{
    public ChooseContentToolViewModel(IChatMessageService chatMessageService, IStorylineContext storylineContext, IUndoGroup undoGroup)
        : base(storylineContext, undoGroup)
    {
        Block = new ChooseContentResultBlockViewModel(storylineContext, chatMessageService);
    }

    public override string Title => string.Empty;

    public override bool ShowBorder => false;

    public ChooseContentResultBlockViewModel Block { get; }
}
