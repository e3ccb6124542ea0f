using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// A borderless window beside a grid row that shows a large preview of the row's thumbnail
    /// without taking the focus. It owns the image and disposes it.
    /// </summary>
    internal sealed class BigThumbWindow : Form
    {
        private Image image;

        public BigThumbWindow(Image image)
        {
            this.image = image;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            TopMost = true;
            ClientSize = image.Size;
            BackgroundImage = image;
            BackgroundImageLayout = ImageLayout.None;
        }

        protected override bool ShowWithoutActivation => true;

        protected override void Dispose(bool disposing)
        {
            if (disposing && image != null)
            {
                BackgroundImage = null;
                image.Dispose();
                image = null;
            }

            base.Dispose(disposing);
        }
    }
}
