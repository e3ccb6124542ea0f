namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands;

using Zaldaren.Design.ThreeSixtyDegreeMedia;

using static Zaldaren.Design.ThreeSixtyDegreeMedia.CommandConditions;
using static Zaldaren.Design.ThreeSixtyDegreeMedia.ThreeSixtyDegreeMediaEditorMode;

/// <summary>
/// Context-menu command shown and enabled only in default mode for a hotspot selection.
/// </summary>
public abstract class ThreeSixtyDegreeMediaEditorContextMenuAsyncCommand : ThreeSixtyDegreeMediaEditorAsyncCommand
{
    protected override void OnUpdate()
    {
        Visible = IsSelectedMarkerHotspot && AreModeCommandsEnabled(Requires.None, Default);

        Enabled = Visible;
    }
}
