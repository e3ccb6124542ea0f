using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Design.Commands;

/// <summary>
/// Inserts a stock video into a placeholder
/// </summary>
internal sealed class InsertPlaceholderVideoFromStockVideosCommand : InsertPlaceholderItemFromStockMediaCommand
{
    /// <summary>
    /// Limits placeholder stock media to videos.
    /// </summary>
    public InsertPlaceholderVideoFromStockVideosCommand() : base(new[] { StockMediaType.Video })
    {
    }
}
