using ElbeLia.Shapes;
using Zaldaren.Design;
namespace ElbeLia.Commands;

/// <summary>
/// Inserts a numeric interaction. The constructor is protected, so only subclasses such as the
/// how-many command are created.
/// </summary>
public class InsertNumericInteractionCommand : InsertInteractionCommandBase
{
    protected InsertNumericInteractionCommand()
    {

    }

    public override string Text => Properties.Resources.Numeric;

    public override string ToolTipTitle => Properties.Resources.InsertNumericInteraction;

    protected override IInteractionBaseShape CreateInteraction()
    {
        return CreateInteraction(ProjectProvider.CurrentSlideBase);
    }

    protected override IInteractionBaseShape CreateInteraction(ISlideBase slide)
    {
        return ShapeFactory.Create<NumericInteraction>(slide);
    }
}
