using ElbeLia.Shapes;
using Zaldaren.Design;
namespace ElbeLia.Commands;

/// <summary>
/// Inserts a labeled graphic interaction on the target slide.
/// </summary>
public sealed class InsertLabeledGraphicInteractionCommand : InsertInteractionCommandBase
{
    internal InsertLabeledGraphicInteractionCommand()
    {

    }

    public override string Text => Properties.Resources.LabeledGraphic;

    public override string ToolTipTitle => Properties.Resources.InsertLabeledGraphicInteraction;

    protected override IInteractionBaseShape CreateInteraction()
    {
        return CreateInteraction(ProjectProvider.CurrentSlideBase);
    }

    protected override IInteractionBaseShape CreateInteraction(ISlideBase slide)
    {
        return ShapeFactory.Create<LabeledGraphicInteraction>(slide);
    }
}
