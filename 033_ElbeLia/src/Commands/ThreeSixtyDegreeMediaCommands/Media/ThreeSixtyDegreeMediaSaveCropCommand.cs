/*
 * Saves the crop being set on image media in the 360-degree editor. It is enabled only while the
 * editor is in SettingCropImageMedia mode.
 */
using System.Threading.Tasks;
using Zaldaren.Design.Commands;
using Zaldaren.Design.ThreeSixtyDegreeMedia;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;

namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Media;

internal sealed class ThreeSixtyDegreeMediaSaveCropCommand : ThreeSixtyDegreeMediaEditorAsyncCommand
{
    public override string Text => "ThreeSixtyDegreeMediaSaveCropCommand";
    public override string ToolTipTitle => string.Empty;

    protected override async Task OnExecuteAsync(params object[] values)
    {
        // Nothing runs after this await, so resuming off the original context affects no later
        // step here.
        await Editor!.SaveCropImageMediaAsync().ConfigureAwait(false);
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        Enabled = CommandConditions.IsMode(ThreeSixtyDegreeMediaEditorMode.SettingCropImageMedia);
    }
}
