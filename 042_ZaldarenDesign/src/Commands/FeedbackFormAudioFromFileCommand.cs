/*
 * Lets the audio pod show its own open-file dialog. It returns no asset, so the base command opens
 * nothing further.
 */
using System.Threading.Tasks;

using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

public class FeedbackFormAudioFromFileCommand : FeedbackFormAudioCommand
{
    public override string Text
        => Design.Properties.Resources.SoundFromAndFileDotDotDot;

    public FeedbackFormAudioFromFileCommand()
        =>  Image = StockResources.GetSharedImage(StockImages.OpenSoundFile);

    protected override Task<IAsset?> GetReplacementAudioAsync()
    {
        AudioControl.OpenFileDialog();

        return Task.FromResult<IAsset?>(null);
    }
}
