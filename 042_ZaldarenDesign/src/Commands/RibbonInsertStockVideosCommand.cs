/*
 * Configures the shared stock-media insert command for videos by passing the video media type and
 * its image group to the base constructor.
 */
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands
{
    [Command("RibbonInsertStockVideos")]
    internal class RibbonInsertStockVideosCommand : InsertStockMediaCommand
    {
        public RibbonInsertStockVideosCommand()
            : base(ThreeSixty.Model.StockMediaType.Video, StockImages.Resources_Images5_Group) =>
            QuickAccessKey = "CV";
    }
}
