namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands;

using Zaldaren.Design.ThreeSixtyDegreeMedia;

using static Zaldaren.Design.ThreeSixtyDegreeMedia.CommandConditions;
using static Zaldaren.Design.ThreeSixtyDegreeMedia.ThreeSixtyDegreeMediaEditorMode;

/// <summary>
/// Context-menu command shown and enabled only in default or marker-designer mode for a hotspot
/// selection.
/// </summary>
public abstract class ThreeSixtyDegreeMediaEditorContextMenuAsyncCommand : ThreeSixtyDegreeMediaEditorAsyncCommand
{
    protected override void OnUpdate()
    {
        Visible = AreModeCommandsEnabled(Requires.Hotspot | Requires.EditorMode, Default, MarkerDesigner);

        Enabled = Visible;
    }
}
