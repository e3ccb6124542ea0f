namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands;

using System.Threading.Tasks;

using static global::Zaldaren.Design.ThreeSixtyDegreeMedia.CommandConditions;
using static global::Zaldaren.Design.ThreeSixtyDegreeMedia.ThreeSixtyDegreeMediaEditorMode;

/// <summary>
/// Switches the selected marker between a marker and a hotspot; its text names the type it
/// switches to.
/// </summary>
internal sealed class RibbonThreeSixtyDegreeMediaChangeMarkerTypeCommand : ThreeSixtyDegreeMediaEditorAsyncCommand
{
    public override string Text => IsSelectedMarkerHotspot
        ? Properties.Resources.ThreeSixtyDegreeMediaMarkerTypeMarker
        : Properties.Resources.ThreeSixtyDegreeMediaMarkerTypeHotspot;

    public override string ToolTipTitle => Properties.Resources.ThreeSixtyDegreeMediaMarkerSwitchTypeTooltip;

    protected override async Task OnExecuteAsync(params object[] values)
    {
        await Editor.ToggleMarkerType().ConfigureAwait(true);
        Update();
    }

    protected override void OnUpdate()
    {
        Visible = true;
        Enabled = AreModeCommandsEnabled(Requires.None, Default) && IsMarkerSelected;
    }
}
