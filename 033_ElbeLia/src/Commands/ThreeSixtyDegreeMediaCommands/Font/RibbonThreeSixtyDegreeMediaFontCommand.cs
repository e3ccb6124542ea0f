/*
 * Base for the media editor's font ribbon commands: they have no caption and stay enabled only
 * while the editor is in text-editing mode and the marker side panel lacks focus.
 */
#nullable enable

using Zaldaren.Design.ThreeSixtyDegreeMedia;

namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Font;
public abstract class RibbonThreeSixtyDegreeMediaFontCommand:ThreeSixtyDegreeMediaEditorAsyncCommand{
    public override string Text=>string.Empty;

    protected override void OnUpdate(){
        base.OnUpdate();   
        // Base enabled state is kept, so these conditions can only narrow it.
        Enabled=Enabled&&
                CommandConditions.IsMode(ThreeSixtyDegreeMediaEditorMode.EditingText)&&
                !MarkerSidePanel.Focused;
    }
}
