using ElbeLia.Shapes;
using Zaldaren.Design;
namespace ElbeLia.Commands;

/// <summary>
/// Ranking survey variant of the sequence drag-and-drop command.
/// </summary>
public sealed class InsertRankingDragDropInteractionCommand : InsertSequenceDragDropInteractionCommand
{
    internal InsertRankingDragDropInteractionCommand()
    {

    }

    public override string Text => Properties.Resources.RankingDragDrop;

    public override string ToolTipTitle => Properties.Resources.InsertRankingDragDropInteraction;
    
    protected override IInteractionBaseShape CreateInteraction()
    {
        return CreateInteraction(ProjectProvider.CurrentSlideBase);
    }

    protected override IInteractionBaseShape CreateInteraction(ISlideBase slide)
    {
        return ShapeFactory.Create<RankingDragDropInteraction>(slide);
    }
}
