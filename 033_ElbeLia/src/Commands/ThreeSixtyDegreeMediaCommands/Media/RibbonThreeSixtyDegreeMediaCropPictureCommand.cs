/*
 * Ribbon toggle for cropping the selected image in the 360-degree media editor. Running it while
 * the editor is already in crop-image mode resets the editor mode. Otherwise it shows the media if
 * it is hidden and then enters crop mode. OnUpdate mirrors that mode in the Checked state.
 */
using Zaldaren.Design.ThreeSixtyDegreeMedia;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.Resources;
using System.Threading.Tasks;

namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Media;

public sealed class RibbonThreeSixtyDegreeMediaCropPictureCommand : ThreeSixtyDegreeMediaEditorAsyncCommand
{
    public override string Text => Zaldaren.Design.Properties.Resources.Crop;

    public override string ToolTipTitle => Zaldaren.Design.Properties.Resources.CropPictureToolTipTitle;

    public RibbonThreeSixtyDegreeMediaCropPictureCommand()
        => Image = Zaldaren.Resources.StockResources.GetSharedImage(StockImages.Crop);

    protected override async Task OnExecuteAsync(params object[] values)
    {
        // Makes the command a toggle: a second click while cropping resets the mode instead of
        // entering crop mode again.
        if (CommandConditions.IsMode(ThreeSixtyDegreeMediaEditorMode.SettingCropImageMedia))
        {
            await Editor.ResetEditorModeAsync().ConfigureAwait(true);
        }
        else
        {
            if (!CommandConditions.IsMediaShowing)
            {
                // The media is shown first when it is hidden, and only then is crop mode set.
                await Editor.ShowMediaAsync(true).ConfigureAwait(true);
            }

            await Editor.SetCropImageMediaAsync().ConfigureAwait(true);
        }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        Checked = CommandConditions.IsMode(ThreeSixtyDegreeMediaEditorMode.SettingCropImageMedia);
        // Stays enabled while checked, so crop mode can still be switched off even when the
        // image-selection requirement fails.
        Enabled = Checked || CommandConditions.AreModeCommandsEnabled(CommandConditions.Requires.IsImageSelected);
        Visible = CommandConditions.IsLastSelected(MediaSelectionType.Image);
    }
}
