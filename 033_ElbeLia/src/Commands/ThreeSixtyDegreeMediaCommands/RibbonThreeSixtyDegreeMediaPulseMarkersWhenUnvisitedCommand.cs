/*
 * Ribbon toggle that switches the editor's pulse-markers effect between WhenUnvisited and Once. It
 * shows checked while WhenUnvisited is active and raises a mode-changed notification once the
 * async change completes.
 */
namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands;

using System.Threading.Tasks;

using Zaldaren.Design.Commands;

using global::Zaldaren.Design.Properties;

internal sealed class RibbonThreeSixtyDegreeMediaPulseMarkersWhenUnvisitedCommand : ThreeSixtyDegreeMediaEditorAsyncCommand
{
    public override string Text => Resources.ThreeSixtyDegreeMediaPulseMarkersWhenUnvisitedText;

    public override string ToolTipTitle => Resources.ThreeSixtyDegreeMediaPulseMarkersWhenUnvisitedTooltip;

    public RibbonThreeSixtyDegreeMediaPulseMarkersWhenUnvisitedCommand()
    {
        QuickAccessKey = "U";
    }

    protected override async Task OnExecuteAsync(params object[] values)
    {
        // Any value other than WhenUnvisited switches to WhenUnvisited; only WhenUnvisited
        // switches back to Once, the default.
        await Editor.SetPulseMarkersEffect(
            Editor.ImagePulseMarkersType == global::Zaldaren.Enums.ThreeSixtyDegreeImagePulse.WhenUnvisited
                ? global::Zaldaren.Enums.ThreeSixtyDegreeImagePulse.Once
                : global::Zaldaren.Enums.ThreeSixtyDegreeImagePulse.WhenUnvisited)
            .ConfigureAwait(true);

        // ConfigureAwait(true) resumes on the captured context, so this notification follows the
        // effect change on that context.
        Command.NotifyModeChanged();
    }

    protected override void OnUpdate()
    {
        // The base sets Visible and the default enabled state; this override only adds Checked.
        base.OnUpdate();

        // A null editor compares unequal to WhenUnvisited, leaving the button unchecked.
        Checked = Editor?.ImagePulseMarkersType == global::Zaldaren.Enums.ThreeSixtyDegreeImagePulse.WhenUnvisited;
    }
}
