/*
 * Borderless media button with no drop arrow that paints its Image in one of two ways. As a record
 * button, Image is a strip of 23-pixel frames and the frame is picked by enabled, hover or focus,
 * and press state. Otherwise Image is tinted with a theme colour for each state; the tinted copies
 * are made on first use, cached, and disposed when Image changes or the button is disposed.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Windows.Forms.Metro
{
    public class MediaMetroButton : MetroToolButton
    {
        public MediaMetroButton()
        {
            ShowDropArrow = false;
        }

        private bool isRecordButton;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsRecordButton
        {
            get
            {
                return isRecordButton;
            }
            set
            {
                isRecordButton = value;
                // Invalidates so a switch between strip and tinted painting shows at once.
                Invalidate();
            }
        }

        /// <summary>
        /// Hides the base Size without overriding it: read through this type it is always 26 by 26,
        /// while code holding the button as a Control sees the real size.
        /// </summary>
        public Size Size
        {
            get
            {
                return new Size(26, 26);
            }
        }

        public new Image Image
        {
            get
            {
                return base.Image;
            }
            set
            {
                // Assigning the same image keeps the cached tints; a different image drops them so
                // the next paint tints the new one.
                if (base.Image == value)
                {
                    return;
                }

                DisposeStateImages();
                base.Image = value;
            }
        }

        protected override Color FillColor
        {
            get
            {
                return ColorTable.WindowColor;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The cached tints are released only on explicit disposal, after the base cleanup.
            base.Dispose(disposing);

            if (disposing)
            {
                DisposeStateImages();
            }
        }

        /// <summary>
        /// An image set through this or the other state setters replaces the cached tint and is
        /// disposed along with the tints when Image changes or the button is disposed.
        /// </summary>
        private Image disabledImage;
        protected Image DisabledImage
        {
            get
            {
                return GetDisabledImage();
            }
            set
            {
                disabledImage = value;
            }
        }

        private Image GetDisabledImage()
        {
            // Image is cast to Bitmap, so it must be a Bitmap; PaintImage reaches this only when
            // Image is not null.
            return disabledImage ?? (disabledImage = ImagingHelper.TintBitmap((Bitmap)Image, ColorTable.MediaButtonDisabledColor));
        }

        private Image normalImage;
        protected Image NormalImage
        {
            get
            {
                return GetNormalImage();
            }
            set
            {
                normalImage = value;
            }
        }

        private Image GetNormalImage()
        {
            return normalImage ?? (normalImage = ImagingHelper.TintBitmap((Bitmap)Image, ColorTable.MediaButtonNormalColor));
        }

        private Image hoverImage;
        protected Image HoverImage
        {
            get
            {
                return GetHoverImage();
            }
            set
            {
                hoverImage = value;
            }
        }

        private Image GetHoverImage()
        {
            return hoverImage ?? (hoverImage = ImagingHelper.TintBitmap((Bitmap)Image, ColorTable.MediaButtonHoverColor));
        }

        private Image downImage;
        protected Image DownImage
        {
            get
            {
                return GetDownImage();
            }
            set
            {
                downImage = value;
            }
        }

        private Image GetDownImage()
        {
            return downImage ?? (downImage = ImagingHelper.TintBitmap((Bitmap)Image, ColorTable.MediaButtonDownColor));
        }

        protected override void PaintBorder(Graphics graphics, GraphicsPath path)
        {
            // do nothing
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            // Only the background is painted here, not the base button painting, so the image is
            // the only content.
            base.OnPaintBackground(pevent);
            PaintImage(pevent.Graphics, ClientRectangle);
        }

        protected override void PaintImage(Graphics graphics, Rectangle bounds)
        {
            if (Image == null)
            {
                return;
            }

            if (IsRecordButton)
            {
                PaintRecordButton(graphics, bounds);
                return;
            }

            PaintNormalButton(graphics, bounds);
        }

        /// <summary>
        /// Frames are 23 by 23 side by side: 0 disabled, 1 normal, 2 hover or focus, 3 pressed;
        /// press is checked last so it wins. Example: enabled, hovered and pressed gives 3, source
        /// x 69; in 26 by 26 bounds the target is (1, 2, 23, 23), one pixel below centre.
        /// </summary>
        protected virtual void PaintRecordButton(Graphics graphics, Rectangle bounds)
        {
            int pos = 0;

            if (Enabled)
            {
                pos = 1;

                if (MouseIsOver || Focused)
                    pos = 2;

                if (MouseIsPressed || MouseIsDown)
                    pos = 3;
            }

            graphics.DrawImage(Image,
                    new Rectangle(bounds.Left + (bounds.Width - 23) / 2, bounds.Top + 1 + (bounds.Height - 23) / 2, 23, 23),
                    new Rectangle(pos * 23, 0, 23, 23), GraphicsUnit.Pixel);
        }

        /// <summary>
        /// Press beats hover or focus, which beats normal; disabled always uses the disabled tint.
        /// The chosen tint is drawn centred, taking its source area from the size of Image.
        /// </summary>
        protected virtual void PaintNormalButton(Graphics graphics, Rectangle bounds)
        {
            Image image;

            if (Enabled)
            {
                image = GetNormalImage();

                if (MouseIsOver || Focused)
                    image = GetHoverImage();

                if (MouseIsPressed || MouseIsDown)
                    image = GetDownImage();
            }
            else
            {
                image = GetDisabledImage();
            }

            graphics.DrawImage(
                image,
                new Rectangle(
                    bounds.Left + (bounds.Width - Image.Width) / 2,
                    bounds.Top + (bounds.Height - Image.Height) / 2,
                    Image.Width,
                    Image.Height),
                0, 0, Image.Width, Image.Height,
                GraphicsUnit.Pixel);
        }

        /// <summary>
        /// Each cache is disposed and nulled so its getter re-tints from the current Image next
        /// time.
        /// </summary>
        private void DisposeStateImages()
        {
            if (disabledImage != null)
            {
                disabledImage.Dispose();
                disabledImage = null;
            }

            if (normalImage != null)
            {
                normalImage.Dispose();
                normalImage = null;
            }

            if (downImage != null)
            {
                downImage.Dispose();
                downImage = null;
            }

            if (hoverImage != null)
            {
                hoverImage.Dispose();
                hoverImage = null;
            }
        }
    }
}
