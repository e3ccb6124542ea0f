/*
 * Configures the stock-media insert command for photos with its media type, image group and
 * quick-access key.
 */
using System.Windows.Forms;
using Zaldaren.Resources;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands
{
    [Command("RibbonInsertStockPhotos")]
    internal sealed class RibbonInsertStockPhotosCommand : InsertStockMediaCommand
    {
        public RibbonInsertStockPhotosCommand()
            : base(StockMediaType.Photo, StockImages.Resources_Images3_Group)
        {
            QuickAccessKey = "PH";
            // Unlike its sibling commands, the photo command also gets the Ctrl+Shift+J keyboard
            // shortcut.
            Shortcut = Shortcut.CtrlShiftJ;
        }
    }
}
