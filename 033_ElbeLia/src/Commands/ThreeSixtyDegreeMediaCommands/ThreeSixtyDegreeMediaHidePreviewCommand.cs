/*
 * Editor command that hides the media being shown, enabled only while media is showing in default
 * mode. Its text is a fixed literal and its tooltip title is empty.
 */
namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands;

using System.Threading.Tasks;

using static Zaldaren.Design.ThreeSixtyDegreeMedia.CommandConditions;
using static Zaldaren.Design.ThreeSixtyDegreeMedia.ThreeSixtyDegreeMediaEditorMode;

internal sealed class ThreeSixtyDegreeMediaHidePreviewCommand : ThreeSixtyDegreeMediaEditorAsyncCommand
{
    public override string Text => "ThreeSixtyDegreeMediaHidePreviewCommand";

    public override string ToolTipTitle => string.Empty; 

    /// <summary>
    /// ConfigureAwait(false) is used because nothing follows the hide call here.
    /// </summary>
    protected override async Task OnExecuteAsync(params object[] values) => await Editor.HideMediaAsync().ConfigureAwait(false);

    protected override void OnUpdate()
    {
        // Called for Visible; the Enabled it sets is replaced below.
        base.OnUpdate();

        // Replaces the base enabled state: only while media is showing with the editor in default
        // mode.
        Enabled = AreModeCommandsEnabled(Requires.IsMediaShowing, Default);
    }
}
