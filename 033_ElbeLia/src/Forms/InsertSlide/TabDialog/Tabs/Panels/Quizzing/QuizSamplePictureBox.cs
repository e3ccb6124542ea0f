/*
 * Panel that draws its Image fitted by ShrinkImageToFit to its own size, using high-quality
 * bicubic sampling. Setting Image triggers a repaint, and a null Image paints only the base panel.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zaldaren.Drawing;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.Quizzing
{
    public sealed class QuizSamplePictureBox : PanelEx
    {
        private Image image;

        public Image Image
        {
            get { return image; }
            set { image = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (Image != null)
            {
                var g = e.Graphics;
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;

                var srcRect = new Rectangle(0, 0, Image.Width, Image.Height);
                var destRect = new Rectangle(0, 0, Width, Height).ShrinkImageToFit(srcRect, Image);
                // Only the fitted size is kept; zeroing X and Y pins the drawing to the top-left
                // corner.
                destRect.X = 0;
                destRect.Y = 0;

                g.DrawImage(Image, destRect, srcRect, GraphicsUnit.Pixel);
            }
        }
    }
}
