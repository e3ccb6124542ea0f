/*
 * Draws a small slide picture with a video image in its top-right corner, sized by comparing the
 * video dimensions with a fixed slide size of 686 by 424. VideoWidth and VideoHeight are plain
 * properties that do not repaint, so a caller must call Invalidate after setting them. While the
 * control is disabled, both the background and the video image are drawn in gray.
 */
namespace Zaldaren.Video.Design.UserControls
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Windows.Forms;
    using Zaldaren.Video.Design;

    [ToolboxItem(false)]
    public sealed partial class VideoSizeIndicator : Zaldaren.Windows.Forms.BaseUserControl
    {
        public static readonly int SlideWidth = 686;
        public static readonly int SlideHeight = 424;

        /// <summary>
        /// Taken from the resources once in the constructor and disposed together with the control.
        /// </summary>
        private readonly Image videoImage;

        public int VideoWidth { get; set; }

        public int VideoHeight { get; set; }

        public VideoSizeIndicator()
        {
            InitializeComponent();

            this.videoImage = Properties.Resources.SlideVideo;
        }

        /// <inheritdoc/>
        protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
        {
            if (this.BackgroundImage is not null)
            {
                // Without a color matrix the attributes apply no change, so an enabled control
                // draws the image in its own colors.
                using (var imageAttributes = new ImageAttributes())
                {
                    // support disable mode via color matrix
                    if (!this.Enabled)
                    {
                        // Red, green and blue output each take 0.3, 0.59 and 0.11 of the input
                        // red, green and blue, so all three channels get the same weighted sum and
                        // the picture turns gray.
                        ColorMatrix colorMatrix = new ColorMatrix(
                           new float[][]
                           {
                           new float[] {0.3F, 0.3F, 0.3f, 0, 0},
                           new float[] {0.59F, 0.59F, 0.59f, 0, 0},
                           new float[] {0.11F, 0.11F, 0.11f, 0, 0},
                           new float[] {0, 0, 0, 1, 0, 0},
                           new float[] {0, 0, 0, 0, 1, 0},
                           new float[] {0, 0, 0, 0, 0, 1}
                           });
                        imageAttributes.SetColorMatrix(colorMatrix);
                    }

                    // Stretches the whole background image over the control's full area.
                    e.Graphics.DrawImage(
                        this.BackgroundImage,
                        new Rectangle(0, 0, this.Width, this.Height),
                        0,
                        0,
                        this.BackgroundImage.Width,
                        this.BackgroundImage.Height,
                        System.Drawing.GraphicsUnit.Pixel,
                        imageAttributes);
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Each ratio is capped at 1, so a video larger than the slide fills the available area
            // instead of spilling past it.
            float width = (float)Math.Min(((float)this.VideoWidth / (float)SlideWidth), 1);
            float height = (float)Math.Min(((float)this.VideoHeight / (float)SlideHeight), 1);

            // Subtracting 4 leaves a 2-pixel margin on each side, and x right-aligns the image.
            // For the 69x44 control with VideoWidth 514 and VideoHeight 318, the ratios are about
            // 0.749 and 0.75, giving a 49x30 image at x = 18.
            int size = (int)Math.Round((this.Width - 4) * width);
            int sizeHeight = (int)Math.Round((this.Height - 4) * height);
            int x = this.Width - 2 - size;

            if (this.videoImage is not null)
            {
                using (var imageAttributes = new ImageAttributes())
                {
                    // support disable mode via color matrix
                    if (!this.Enabled)
                    {
                        ColorMatrix colorMatrix = new ColorMatrix(
                           new float[][]
                           {
                           new float[] {0.3F, 0.3F, 0.3f, 0, 0},
                           new float[] {0.59F, 0.59F, 0.59f, 0, 0},
                           new float[] {0.11F, 0.11F, 0.11f, 0, 0},
                           new float[] {0, 0, 0, 1, 0, 0},
                           new float[] {0, 0, 0, 0, 1, 0},
                           new float[] {0, 0, 0, 0, 0, 1}
                           });
                        imageAttributes.SetColorMatrix(colorMatrix);
                    }

                    e.Graphics.DrawImage(
                        this.videoImage,
                        new Rectangle(x, 2, size, sizeHeight),
                        0,
                        0,
                        this.videoImage.Width,
                        this.videoImage.Height,
                        System.Drawing.GraphicsUnit.Pixel,
                        imageAttributes);
                }
            }
        }
    }
}
