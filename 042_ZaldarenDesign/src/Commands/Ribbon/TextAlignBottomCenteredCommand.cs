/*
 * Ribbon command carrying the caption and 52 by 52 icon for bottom-centered alignment. The icon is
 * the last cell of the six-cell shared alignment strip, drawn at offset (4, 8), and disposing the
 * command disposes that icon.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI;
using Zaldaren.Resources;
using System.Drawing;

namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class TextAlignBottomCenteredCommand : RibbonFontBaseCommand
    {
        internal TextAlignBottomCenteredCommand()
        {
            var bitmap = (Bitmap)StockResources.GetSharedImage(StockImages.TextAlign);
            var size = bitmap.Width / 6;
            // Index 5 starts five cell widths in, at the last cell; with a 192 pixel strip that is
            // x = 160.
            var sourceRectangle = new Rectangle(size * 5, 0, size, bitmap.Height);
            using (var sourceBitmap = bitmap.Clone(sourceRectangle, bitmap.PixelFormat))
            {
                var destinationBitmap = new Bitmap(52, 52, sourceBitmap.PixelFormat);
                using (var g = Graphics.FromImage(destinationBitmap))
                    g.DrawImage(sourceBitmap, 4, 8, sourceBitmap.Width, sourceBitmap.Height);
                Image = destinationBitmap;
            }
        }

        public override string Text => Properties.Resources.TextAlignBottomCenteredCommandText;

        protected override void OnExecute(params object[] values)
        {

        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // The property is cleared before disposal so the disposed bitmap is not handed out
            // again.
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
