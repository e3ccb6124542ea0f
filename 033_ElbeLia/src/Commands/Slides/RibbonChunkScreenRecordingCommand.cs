using Zaldaren.Design;
using Zaldaren.Design.Commands.Ribbon;
using ElbeLia.Properties;

namespace ElbeLia.Commands.Slides;

internal sealed class RibbonChunkScreenRecordingCommand
    : RibbonChunkCommand
{
    public override string Text => ElbeLia.Properties.Resources.Record;

    private RibbonChunkScreenRecordingCommand()
    {
        UpdateEvents = 2u;
    }

    protected override void OnUpdate()
    {
        // Without the slides tab this group is hidden entirely. The shape state check below only
        // disables it, so it stays visible.
        if (!RibbonTabSlidesCommand.AppSupportsRibbonSlidesTab)
        {
            Enabled = Visible = false;
            return;
        }

        //Disable on shape states
        if (ProjectProvider.CurrentSlideBase is IShapeState)
        {
            Enabled = false;
            return;
        }

        // The base update runs only for regular slides in an app with the slides tab.
        base.OnUpdate();
    }
}
