/*
 * Generates replacement audio with text-to-speech. It runs the shared text-to-speech dialog and,
 * if the user commits, adds the generated file to the project as a sound asset. The asset gets a
 * display name derived from the script and the script's word timings.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.TextToSpeech.ViewModel;
using Zaldaren.Design.UI;
using Zaldaren.Design.WordTimings;
using Zaldaren.Resources;
using Zaldaren.Design.Ai.Captions;

namespace Zaldaren.Design.Commands;

public class FeedbackFormTextToSpeechCommand : FeedbackFormAudioCommand
{
    public override string Text
        => Design.Properties.Resources.TextToSpeech;

    public override string ToolTipTitle
        => Design.Properties.Resources.TextToSpeechToolTip;

    public FeedbackFormTextToSpeechCommand()
        => Image = StockResources.GetSharedImage(StockImages.TextToSpeechMenuItem);

    protected override async Task<IAsset?> GetReplacementAudioAsync()
    {
        using ITextToSpeechViewModel ttsViewModel = await RibbonTextToSpeechCommand.GetTextToSpeechViewModelAsync().ConfigureAwait(true);

        // A dialog that was not committed yields null and adds no asset.
        if (!ttsViewModel.IsCommitted)
        {
            return null;
        }

        WordTiming[] wordTimings = ttsViewModel.WordTimings;
        string? customName = AssetNameCalculator.CalculateDisplayNameFromText(ttsViewModel.SynthesizedText);

        // Callback applied to the new asset as it is created. A blank derived name leaves the
        // default display name, and word timings apply only to media assets.
        void SetReplacementSoundAssetProperties(IMutableAsset mutableAudioAsset)
        {
            if (!string.IsNullOrWhiteSpace(customName))
            {
                mutableAudioAsset.DisplayName = Path.ChangeExtension(customName, mutableAudioAsset.AssetFileExtension);
            }

            if (mutableAudioAsset is IMutableMediaAsset mutableMediaAsset)
            {
                mutableMediaAsset.WordTimings = wordTimings;
            }
        }

        // SingleOrDefault returns null when no asset was added, and throws if more than one was.
        IAudioAsset? replacementAsset = RibbonSoundFromFileCommand.AddSoundAssets(
            Project,
            SetReplacementSoundAssetProperties,
            ttsViewModel.AudioFilePath).SingleOrDefault();

        return replacementAsset;
    }
}
