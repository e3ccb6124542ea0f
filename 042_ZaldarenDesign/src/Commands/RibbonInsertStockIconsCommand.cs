/*
 * Configures the shared stock-media insert command for icons, registered under the name given in
 * its Command attribute.
 */
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands
{
    [Command("RibbonInsertStockIcons")]
    internal sealed class RibbonInsertStockIconsCommand : InsertStockMediaCommand
    {
        public RibbonInsertStockIconsCommand()
            : base(ThreeSixty.Model.StockMediaType.Icon, StockImages.Resources_Images_Group) =>
            QuickAccessKey = "CI";
    }
}
