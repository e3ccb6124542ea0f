/*
 * Lets the user pick an audio asset from the media library and sets it as the selected marker's
 * panel audio. On execute, PromptForAssetInfo opens either a replace dialog or an insert dialog,
 * the user confirms the replacement through the ribbon marker-audio command, and the editor then
 * assigns the audio with the MediaLibrary source. OnUpdate keeps the command visible and ties
 * Enabled to the ribbon command's shared flag.
 */
using System.Linq;
using System.Threading.Tasks;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Autofac;

using ZaldarenProperties = Zaldaren.Resources.Properties.Resources;
using DesignProperties = Zaldaren.Design.Properties.Resources;
using StorylineProperties = ElbeLia.Properties.Resources;
using ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Media;

namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Media;

public sealed class ThreeSixtyDegreeMediaMarkerAudioFromMediaLibraryCommand : ThreeSixtyDegreeMediaEditorAsyncCommand
{
    private readonly IAssetLibraryPresenter assetLibraryPresenter;

    public override string Text => StorylineProperties.InsertFromMediaLibraryCommandText;

    public override string ToolTipTitle => ZaldarenProperties.InsertSoundFromFileToolTip;

    /// <summary>
    /// The parameterless constructor resolves the presenter from the shared Autofac container. The
    /// private overload takes the presenter directly.
    /// </summary>
    public ThreeSixtyDegreeMediaMarkerAudioFromMediaLibraryCommand()
        : this(ContainerFactoryBase.Container.Resolve<IAssetLibraryPresenter>())
    {
    }

    ThreeSixtyDegreeMediaMarkerAudioFromMediaLibraryCommand(IAssetLibraryPresenter assetLibraryPresenter)
    {
        this.assetLibraryPresenter = assetLibraryPresenter;
        this.Image = StockResources.GetSharedImage(StockImages.Speaker);
        // Adds HistoryChanged to the project events this command listens for, on top of those set
        // by the base class.
        Events |= ProjectEvent.HistoryChanged;
    }

    protected override async Task OnExecuteAsync(params object[] values)
    {
        // Returns without any change if the dialog is cancelled, if the chosen asset is not audio,
        // or if the user declines to replace. The choice is made before the confirmation prompt is
        // shown.
        if (PromptForAssetInfo()?.Asset is not IAudioAsset audioAsset ||
            !RibbonThreeSixtyDegreeMediaMarkerAudioCommand.ConfirmReplace())
            return;

        await ThreeSixtyDegreeMediaEditorAsyncCommand.Editor.SetMarkerPanelAudioAsync(
            audioAsset, MediaSelectionSource.MediaLibrary)
            .ConfigureAwait(true);
    }

    private AssetInfo? PromptForAssetInfo()
    {
        // If the selected marker already holds an audio asset, the replace dialog opens with that
        // asset. Otherwise the insert dialog opens, and only its first result is used, or null if
        // it returns none.
        return ThreeSixtyDegreeMediaEditorAsyncCommand.Editor.SelectedMarkerMedia?.AudioAsset?.Asset != null
            ? assetLibraryPresenter.ReplaceAudio(ThreeSixtyDegreeMediaEditorAsyncCommand.Editor.SelectedMarkerMedia.AudioAsset.Asset)
            : assetLibraryPresenter.InsertAudio()?.FirstOrDefault();
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        Visible = true;
        // Enabled is taken from the ribbon marker-audio command's shared flag, so it matches the
        // sibling commands.
        Enabled = RibbonThreeSixtyDegreeMediaMarkerAudioCommand.AreRibbonCommandsEnabled;
    }
}
