using ElbeLia.Shapes;
using Zaldaren.Design;
namespace ElbeLia.Commands;

/// <summary>
/// Base for the pick-many command. Its constructor is protected, so it is used only through
/// subclasses.
/// </summary>
public class InsertMultipleResponseInteractionCommand : InsertInteractionCommandBase
{
    protected InsertMultipleResponseInteractionCommand()
    {

    }

    public override string Text => Properties.Resources.MultipleResponse;

    public override string ToolTipTitle => Properties.Resources.InsertMultiResponseInteraction;

    protected override IInteractionBaseShape CreateInteraction(ISlideBase slide)
    {
        return ShapeFactory.Create<MultipleResponseInteraction>(slide);
    }
}
