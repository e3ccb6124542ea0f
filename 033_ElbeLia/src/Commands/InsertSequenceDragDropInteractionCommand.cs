using ElbeLia.Shapes;
using Zaldaren.Design;
namespace ElbeLia.Commands;

public class InsertSequenceDragDropInteractionCommand : InsertInteractionCommandBase
{
    protected InsertSequenceDragDropInteractionCommand()
    {

    }

    public override string Text => Properties.Resources.SequenceDragDrop;

    public override string ToolTipTitle => Properties.Resources.InsertSequenceDragDropInteraction;

    protected override IInteractionBaseShape CreateInteraction()
    {
        return CreateInteraction(ProjectProvider.CurrentSlideBase);
    }


    protected override IInteractionBaseShape CreateInteraction(ISlideBase slide)
    {
        return ShapeFactory.Create<SequenceDragDropInteraction>(slide);
    }
}
