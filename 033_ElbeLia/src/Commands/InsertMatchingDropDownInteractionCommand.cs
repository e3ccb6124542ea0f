using ElbeLia.Shapes;
using Zaldaren.Design;
namespace ElbeLia.Commands;

/// <summary>
/// Inserts a matching drop-down interaction on the target slide.
/// </summary>
public sealed class InsertMatchingDropDownInteractionCommand : InsertInteractionCommandBase
{
    internal InsertMatchingDropDownInteractionCommand()
    {

    }

    public override string Text => Properties.Resources.MatchingDropDown;

    public override string ToolTipTitle => Properties.Resources.InsertMatchingDropDownInteraction;

    protected override IInteractionBaseShape CreateInteraction()
    {
        return CreateInteraction(ProjectProvider.CurrentSlideBase);
    }

    protected override IInteractionBaseShape CreateInteraction(ISlideBase slide)
    {
        return ShapeFactory.Create<MatchingDropDownInteraction>(slide);
    }
}
