/*
 * Configures the shared stock-media insert command for illustrations by passing the illustration
 * media type and its image group to the base constructor.
 */
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands
{
    [Command("RibbonInsertStockIllustrations")]
    internal sealed class RibbonInsertStockIllustrationsCommand : InsertStockMediaCommand
    {
        public RibbonInsertStockIllustrationsCommand()
            : base(ThreeSixty.Model.StockMediaType.Illustration, StockImages.Resources_Images1_Group) =>
            QuickAccessKey = "IL";
    }
}
