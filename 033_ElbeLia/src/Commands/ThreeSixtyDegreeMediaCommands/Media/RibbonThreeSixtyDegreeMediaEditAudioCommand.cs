/*
 * Opens the audio under the selected marker in an audio editor and swaps in the edited result. The
 * asset is written to a temp file and opened through AudioApi, then edited into a destination in
 * the temp folder named after the asset's display name. If editing succeeds and the file exists, a
 * new audio asset is created from it. The original's properties are copied onto the new asset, and
 * then the media is updated from the old asset to the new one.
 */
using Zaldaren.Audio;
using Zaldaren.Design;
using Zaldaren.Design.ThreeSixtyDegreeMedia;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.Resources;
using System.IO;
using System.Windows.Forms;
using StockResources = Zaldaren.Resources.StockResources;
using System.Threading.Tasks;
using System;

namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Media;

public sealed class RibbonThreeSixtyDegreeMediaEditAudioCommand : ThreeSixtyDegreeMediaEditorAsyncCommand
{
    public override string Text => Zaldaren.Resources.Properties.Resources.Edit;

    public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.AudioEditorToolTip;

    public RibbonThreeSixtyDegreeMediaEditAudioCommand()
        => Image = StockResources.GetSharedImage(StockImages.Movie_Audio);

    protected override async Task OnExecuteAsync(params object[] values)
    {
        var audio = Editor?.GetEditableAudio<IEditableAudio>(Editor?.SelectedMarker);
        // Returns when there is no editor, no editable audio under the marker, or the audio has no
        // asset.
        if (audio?.Asset == null)
        {
            return;
        }

        var tempFile = audio.Asset.SaveAssetToTempFile();
        var destination = Path.Combine(PathHelper.GetTempFolder().FullName, audio.Asset.DisplayName);

        // The using declaration disposes the AudioApi at the end of the method, after the asset
        // update has finished.
        using var audioApi = new AudioApi(ProjectProvider.Current.TempDirectory);
        audioApi.OpenFile(tempFile);
        // Both checks must pass: Edit has to report success, and the edited file has to exist at
        // the destination before it is imported.
        if (audioApi.Edit(null, destination) && File.Exists(destination))
        {
            var mutableAudioAsset = Project.Assets.CreateAudioAsset(
                destination,
                destination,
                AudioImportSource.Editor,
                mutableAudioAsset =>
                {
                    // Properties are copied first, so the two date assignments below override any
                    // copied dates. One timestamp is used for both dates so they match.
                    mutableAudioAsset.CopyPropertiesFrom(audio.Asset);
                    var now = DateTime.Now;
                    mutableAudioAsset.DateEdited = now;
                    mutableAudioAsset.DateModified = now;
                });

            // When CreateAudioAsset returns null, the media keeps its current asset.
            if (mutableAudioAsset != null)
            {
                // The new asset is passed first and the replaced one second.
                await audio.UpdateAssetsAsync(mutableAudioAsset, audio.Asset).ConfigureAwait(true);
            }
        }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        Enabled = CommandConditions.AreRequiredCommandsEnabled(CommandConditions.Requires.IsAudioSelected | CommandConditions.Requires.IsMediaSelected);
        Visible = CommandConditions.IsLastSelected(MediaSelectionType.Audio);
    }
}
