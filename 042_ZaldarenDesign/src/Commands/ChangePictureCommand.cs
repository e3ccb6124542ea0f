/*
 * Replaces a picture, or a video's poster frame, with an image a subclass supplies.
 * ChangePictureAsync passes the current asset to GetReplacementImageInfoAsync. It stops if that
 * returns null. Otherwise it loads the image into the target, calls the OnPictureChanged hook, and
 * disposes the replacement info when the method ends.
 */
namespace Zaldaren.Design.Commands;

using System.Threading.Tasks;
using Zaldaren.Design.Shapes.Controls;

public abstract class ChangePictureCommand : ChangeablePictureCommand
{
    /// <summary>
    /// The undo transaction name depends on whether the changeable picture is a video shape.
    /// </summary>
    protected override string TransactionName => ChangeablePictureContext.ChangeablePicture is IVideoShape ? Properties.Resources.ReplacePosterFrameTransactionName : Properties.Resources.ReplacePictureTransactionName;

    protected internal abstract Task<ReplacementImageInfo?> GetReplacementImageInfoAsync(IAsset? existingAsset = null);

    protected sealed override async Task ChangePictureAsync(IChangePicture? pictureToChange)
    {
        using ReplacementImageInfo? replacementImageInfo = await this.GetReplacementImageInfoAsync(pictureToChange?.Asset).ConfigureAwait(true);
        if (replacementImageInfo is null)
        {
            return;
        }

        pictureToChange?.LoadFromReplacementImageInfo(replacementImageInfo);
        // The hook runs even when pictureToChange is null, and before replacementImageInfo is
        // disposed.
        this.OnPictureChanged(pictureToChange, replacementImageInfo);
    }

    protected virtual void OnPictureChanged(IChangePicture? pictureToChange, ReplacementImageInfo replacementImageInfo)
    {
    }
}
