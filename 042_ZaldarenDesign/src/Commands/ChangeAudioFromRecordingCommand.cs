using System.Threading.Tasks;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Resources;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands;

/// <summary>
/// Replaces the audio of the sound being changed with a new recording from the microphone, made
/// with the same record dialog as the ribbon's record command.
/// </summary>
[Command("ChangeAudioFromRecording")]
public class ChangeAudioFromRecordingCommand : ChangeAudioCommand
{
    public ChangeAudioFromRecordingCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.LBR);
    }

    public override string Text => Zaldaren.Design.Properties.Resources.AndRecordMicDotDotDot;

    /// <summary>
    /// A cancelled recording, or one that produced no audio file, returns null so nothing changes.
    /// </summary>
    protected sealed override Task<AudioResult?> GetReplacementAudioAsync(IUndoGroup undoGroup)
    {
        IAudioAsset? asset = RibbonSoundRecordCommand.RecordSound();

        return Task.FromResult<AudioResult?>(asset == null ? null : new AudioResult(new AssetInfo(asset)));
    }
}
