using Zaldaren.Configuration;
using Zaldaren.Resources;
using StockResources = Zaldaren.Resources.StockResources;

namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Media;

public class RibbonThreeSixtyDegreeMediaEditCaptionsCommand : RibbonThreeSixtyDegreeMediaAddCaptionsCommand
{
    /// <summary>
    /// The label depends on whether the AI subscription is available when it is read.
    /// </summary>
    public override string Text => Features.AiAssistantSubscription.IsAvailable()
        ? Design.Properties.Resources.ManageCaptions
        : Design.Properties.Resources.EditCaptions;

    public override string ToolTipTitle => Design.Properties.Resources.ClosedCaptionsEditToolTip;

    protected RibbonThreeSixtyDegreeMediaEditCaptionsCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.EditCaptions);
        // Refreshes on asset changes so visibility tracks whether captions exist.
        Events |= Design.Commands.ProjectEvent.HistoryChanged;
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        // Shown only when the media already has captions; enabled state comes from the add
        // command.
        Visible = HasClosedCaptions();
    }
}
