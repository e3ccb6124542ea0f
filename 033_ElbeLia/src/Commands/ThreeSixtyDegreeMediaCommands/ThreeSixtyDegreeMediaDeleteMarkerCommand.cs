/*
 * Command that deletes the editor's selected marker, bound to Delete with Backspace as an alias.
 * It is enabled in the editor with a marker selected when the editor has focus, default-mode
 * commands are allowed, or the marker side panel has focus.
 */
namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands;

using System.Threading.Tasks;
using System.Windows.Forms;

using Zaldaren.Design.Commands;
using Zaldaren.Design.ThreeSixtyDegreeMedia;

using global::Zaldaren.Resources;
using global::Zaldaren.Resources.Properties;

using static global::Zaldaren.Design.ThreeSixtyDegreeMedia.CommandConditions;
using static global::Zaldaren.Design.ThreeSixtyDegreeMedia.ThreeSixtyDegreeMediaEditorMode;

internal sealed class ThreeSixtyDegreeMediaDeleteMarkerCommand : ThreeSixtyDegreeMediaEditorAsyncCommand
{
    public ThreeSixtyDegreeMediaDeleteMarkerCommand()
    {
        Events |= ProjectEvent.ViewChanged;
        Shortcut = Shortcut.Del;
        // Backspace is cast from Keys to Shortcut to serve as the second key.
        ShortcutAlias = (Shortcut)Keys.Back;
        Image = StockResources.GetSharedImage(StockImages._16x16_Delete);
    }

    public override string Text => Resources.DeleteMarker;

    public override string ToolTipTitle => Resources.DeleteMarker;

    /// <summary>
    /// ConfigureAwait(false) is used because nothing runs after the deletion in this method.
    /// </summary>
    protected override async Task OnExecuteAsync(params object[] values) => await Editor.DeleteSelectedMarkerAsync().ConfigureAwait(false);

    protected override void OnUpdate()
    {
        base.OnUpdate();

        // Overwrites the base Enabled; base.OnUpdate still supplies Visible. The || terms
        // short-circuit, so MarkerSidePanel.Focused is read only when the first two are false.
        Enabled = IsInThreeSixtyDegreeEditor &&
            Editor.HasSelectedMarker &&
            (Editor.Focused || AreModeCommandsEnabled(Requires.None, Default) || MarkerSidePanel.Focused);
    }
}
