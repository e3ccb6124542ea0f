/*
 * Wraps a combo-box block in the editable decorator and gives it a fixed tooltip message.
 */
namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

internal sealed class TooltipBlock : EditableBlockDecorator
{
    public override string Tooltip { get; }

    public TooltipBlock(IComboBoxBlock decoratedComboBoxBlock, string toolTipMessage)
        : base(decoratedComboBoxBlock) => Tooltip = toolTipMessage;
}
