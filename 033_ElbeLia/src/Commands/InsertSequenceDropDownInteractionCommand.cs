using ElbeLia.Shapes;
using Zaldaren.Design;
namespace ElbeLia.Commands;

public class InsertSequenceDropDownInteractionCommand : InsertInteractionCommandBase
{
    protected InsertSequenceDropDownInteractionCommand()
    {

    }

    public override string Text => Properties.Resources.SequenceDropDown;

    public override string ToolTipTitle => Properties.Resources.InsertSequenceDropDownInteraction;

    protected override IInteractionBaseShape CreateInteraction()
    {
        return CreateInteraction(ProjectProvider.CurrentSlideBase);
    }

    protected override IInteractionBaseShape CreateInteraction(ISlideBase slide)
    {
        return ShapeFactory.Create<SequenceDropDownInteraction>(slide);
    }
}
