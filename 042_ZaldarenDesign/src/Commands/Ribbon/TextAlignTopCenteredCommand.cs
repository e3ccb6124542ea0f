/*
 * Ribbon command with the caption and 52 by 52 icon for top-centered alignment. The icon is taken
 * from cell 3 of the six-cell shared alignment strip, drawn at offset (4, 8), and disposed with
 * the command.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI;
using Zaldaren.Resources;
using System.Drawing;

namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class TextAlignTopCenteredCommand : RibbonFontBaseCommand
    {
        internal TextAlignTopCenteredCommand()
        {
            var bitmap = (Bitmap)StockResources.GetSharedImage(StockImages.TextAlign);
            var size = bitmap.Width / 6;
            // Cell 3 begins three cell widths in, for example at x = 96 when the strip is 192
            // pixels wide.
            var sourceRectangle = new Rectangle(size * 3, 0, size, bitmap.Height);
            using (var sourceBitmap = bitmap.Clone(sourceRectangle, bitmap.PixelFormat))
            {
                var destinationBitmap = new Bitmap(52, 52, sourceBitmap.PixelFormat);
                using (var g = Graphics.FromImage(destinationBitmap))
                    g.DrawImage(sourceBitmap, 4, 8, sourceBitmap.Width, sourceBitmap.Height);
                Image = destinationBitmap;
            }
        }

        public override string Text => Properties.Resources.TextAlignTopCenteredCommandText;

        protected override void OnExecute(params object[] values)
        {

        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // Clearing the property before disposing means a repeated Dispose call finds null and
            // does nothing more.
            if (disposing)
            {
                var image = Image;
                if (image != null)
                {
                    Image = null;
                    image.Dispose();
                }
            }
        }
    }
}
