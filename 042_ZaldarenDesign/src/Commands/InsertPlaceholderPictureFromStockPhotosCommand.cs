using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Design.Commands;

/// <summary>
/// Inserts a stock photo (image) into a placeholder
/// </summary>
internal sealed class InsertPlaceholderPictureFromStockPhotosCommand
    : InsertPlaceholderItemFromStockMediaCommand
{
    /// <summary>
    /// Limits placeholder stock media to images and icons.
    /// </summary>
    public InsertPlaceholderPictureFromStockPhotosCommand() : base(new[] { StockMediaType.Photo, StockMediaType.Icon })
    {
    }
}
