using ElbeLia.Shapes;
using Zaldaren.Design;
namespace ElbeLia.Commands;

public sealed class InsertHotspotInteractionCommand : InsertInteractionCommandBase
{
    internal InsertHotspotInteractionCommand()
    {

    }

    public override string Text => Properties.Resources.Hotspot;

    public override string ToolTipTitle => Properties.Resources.InsertHotspotInteraction;

    /// <summary>
    /// The parameterless overload targets the current slide.
    /// </summary>
    protected override IInteractionBaseShape CreateInteraction()
    {
        return CreateInteraction(ProjectProvider.CurrentSlideBase);
    }

    /// <summary>
    /// Places a new hotspot interaction on the given slide.
    /// </summary>
    protected override IInteractionBaseShape CreateInteraction(ISlideBase slide)
    {
        return ShapeFactory.Create<HotspotInteraction>(slide);
    }
}
