using System.Linq;
using System.Threading.Tasks;
using Zaldaren.Design.StockMedia;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// Changes a picture to one picked from the stock photos of the content library, as
/// ChangePictureFromFileCommand does with a file: the stock media picker gives the image and its
/// description, which becomes the replacement's name. Written from its one derived command (the
/// media library's replace-from-stock-photos) and ImportImageFromStockPhotosCommand's use of the
/// same picker.
/// </summary>
public class ChangePictureFromStockPhotosCommand : ChangePictureCommand
{
    private readonly IStockMediaProvider stockMediaProvider;

    protected ChangePictureFromStockPhotosCommand()
    {
        // Delegates, so the provider reads the current undo manager and slide view when it needs them.
        stockMediaProvider = new StockMediaFactory().CreateProvider(() => UndoManager, () => SlideView);
        Image = StockResources.GetSharedImage(StockImages.PictureFromFile16x16);
    }

    public override string Text => Resources.ContentLibraryThreeSixtyDotDotDot;

    /// <summary>
    /// One image from the picker; null when the pick was cancelled.
    /// </summary>
    protected internal override async Task<ReplacementImageInfo?> GetReplacementImageInfoAsync(IAsset? existingAsset = null)
    {
        var picked = (await stockMediaProvider.GetImagesAsync(multiSelect: false).ConfigureAwait(true)).FirstOrDefault();
        return picked is null ? null : new ReplacementImageInfo(picked.Item1, picked.Item2);
    }
}
