using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms.NavigationBar
{
    /// <summary>
    /// An image button of a navigation bar: ButtonImage at rest, ButtonHoverImage under the mouse,
    /// ButtonSelectedImage while pressed; FlipButton draws the image upside down.
    /// </summary>
    public class NavigationButton : Control
    {
        private Image buttonImage;
        private Image buttonHoverImage;
        private Image buttonSelectedImage;
        private bool flipButton;
        private bool hover;
        private bool pressed;

        public NavigationButton()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
        }

        public Image ButtonImage
        {
            get => buttonImage;
            set { buttonImage = value; Invalidate(); }
        }

        public Image ButtonHoverImage
        {
            get => buttonHoverImage;
            set { buttonHoverImage = value; Invalidate(); }
        }

        public Image ButtonSelectedImage
        {
            get => buttonSelectedImage;
            set { buttonSelectedImage = value; Invalidate(); }
        }

        public bool FlipButton
        {
            get => flipButton;
            set { flipButton = value; Invalidate(); }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            hover = true;
            Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            hover = false;
            pressed = false;
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                pressed = true;
                Invalidate();
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            pressed = false;
            Invalidate();
            base.OnMouseUp(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var image = (pressed ? buttonSelectedImage : null) ?? (hover || pressed ? buttonHoverImage : null) ?? buttonImage;
            if (image == null)
                return;

            var x = (Width - image.Width) / 2;
            var y = (Height - image.Height) / 2;
            if (flipButton)
            {
                // Mirrored about the image's middle row: its rows come out bottom first.
                var state = e.Graphics.Save();
                e.Graphics.TranslateTransform(0, 2 * y + image.Height);
                e.Graphics.ScaleTransform(1, -1);
                e.Graphics.DrawImage(image, new Rectangle(x, y, image.Width, image.Height));
                e.Graphics.Restore(state);
            }
            else
            {
                e.Graphics.DrawImage(image, new Rectangle(x, y, image.Width, image.Height));
            }
        }
    }
}
