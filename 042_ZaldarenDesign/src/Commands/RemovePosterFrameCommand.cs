/*
 * Offers the command registered as "RemovePosterFrame", which resets a changeable picture through
 * its base class's ChangePictureAsync hook. Text is the remove-poster-frame title when the target
 * is a video shape, the reset-picture title otherwise, and empty when the context cannot reset.
 */
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Command = Zaldaren.Windows.Forms.CommandAttribute;
using System.Threading.Tasks;

namespace Zaldaren.Design.Commands;

[Command("RemovePosterFrame")]
internal sealed class RemovePosterFrameCommand : ChangeablePictureCommand
{
    public override string Text => ChangeablePictureContext.CanReset ? ChangeablePictureContext.ChangeablePicture is IVideoShape ? Properties.Resources.RemovePosterFrame : Properties.Resources.ResetPicture : string.Empty;
    protected override string TransactionName => Properties.Resources.RemovePosterFrame;

    public RemovePosterFrameCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.Delete_16x);
    }

    /// <summary>
    /// The work is synchronous; a completed task comes back whether Reset ran or CanReset was
    /// false.
    /// </summary>
    protected override Task ChangePictureAsync(IChangePicture pictureToChange)
    {
        if (!pictureToChange.CanReset)
        {
            return Task.FromResult(default(object));
        }

        pictureToChange.Reset();

        return Task.FromResult(default(object));
    }
}
