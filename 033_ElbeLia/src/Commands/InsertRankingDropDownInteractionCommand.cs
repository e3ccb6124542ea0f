using ElbeLia.Shapes;
using Zaldaren.Design;
namespace ElbeLia.Commands;

/// <summary>
/// Ranking survey variant of the sequence drop-down command.
/// </summary>
public sealed class InsertRankingDropDownInteractionCommand : InsertSequenceDropDownInteractionCommand
{
    internal InsertRankingDropDownInteractionCommand()
    {

    }

    public override string Text => Properties.Resources.RankingDropDown;

    public override string ToolTipTitle => Properties.Resources.InsertRankingDropDownInteraction;
    
    protected override IInteractionBaseShape CreateInteraction()
    {
        return CreateInteraction(ProjectProvider.CurrentSlideBase);
    }

    protected override IInteractionBaseShape CreateInteraction(ISlideBase slide)
    {
        return ShapeFactory.Create<RankingDropDownInteraction>(slide);
    }
}
