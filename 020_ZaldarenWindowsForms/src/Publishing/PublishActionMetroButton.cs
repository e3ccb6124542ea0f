/*
 * A tool button that centres its icon and text together as one block, icon on the left, while
 * leaving room for a drop arrow. GetTextRectangle starts the text at the right edge of the icon
 * rectangle from GetImageRectangle, so both use the same centring.
 */
using System;
using System.Drawing;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Windows.Forms.Publishing
{
    public sealed class PublishActionMetroButton : MetroToolButton
    {
        public PublishActionMetroButton(string text, Image icon)
        {
            this.Text = text;
            this.Image = icon;
            this.WordWrap = true;
            this.ImageAlign = ContentAlignment.MiddleCenter;
            this.TextAlign = ContentAlignment.MiddleLeft;
            this.DropArrowRightMargin = 3;

        }

        /// <summary>
        /// Zero without a drop arrow; otherwise 8 plus the margin, which is 11 with the margin of 3
        /// set in the constructor.
        /// </summary>
        private int DropdownArrowWidth
        {
            get
            {
                if (!this.ShowDropArrow)
                    return 0;
                return 8 + this.DropArrowRightMargin;
            }
        }

        /// <summary>
        /// Centres the combined width of icon and text. For example, bounds width 100, icon 16 and
        /// arrow 11: the text is measured in 73 pixels, and 40.2 rounds up to 41. The content is
        /// then 16 + 41 - 4 = 53, so X is the left edge + 23.
        /// </summary>
        protected override Rectangle GetImageRectangle(Graphics g, Rectangle bounds, int imageWidth, int imageHeight)
        {
            Rectangle imageRect = bounds;
            Rectangle textRect = imageRect;
            textRect.Width -= imageWidth + DropdownArrowWidth;
            var textSize = MeasureText(g, textRect);

            int contentWidth = imageWidth + (int)Math.Ceiling(textSize.Width) - 4;

            imageRect.X = imageRect.Left + ((imageRect.Width - contentWidth) / 2);

            imageRect.Y = this.centerY(imageHeight);
            imageRect.Width = imageWidth;
            imageRect.Height = imageWidth;

            return imageRect;
        }

        protected override Rectangle GetTextRectangle(Graphics g, Rectangle defaultBounds)
        {
            // Requires Image to be set. The text starts at the icon's right edge, one pixel
            // higher, and its width drops by that offset plus the arrow width.
            var imageRect = this.GetImageRectangle(g, defaultBounds, this.Image.Width, this.Image.Height);
            Rectangle textRect = defaultBounds;
            int cX = imageRect.Right;
            textRect.X = cX;
            textRect.Y -= 1;
            textRect.Width -= (cX - defaultBounds.Left) + DropdownArrowWidth;

            return textRect;

        }
    }
}
