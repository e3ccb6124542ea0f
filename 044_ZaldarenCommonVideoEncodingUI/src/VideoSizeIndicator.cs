namespace Zaldaren.Common.Video.Encoding.UI
{
    using System;
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;

    using Zaldaren.Windows.Forms;

    /// <summary>
    /// This control is used to show the percentage of video that is to be
    /// covered on the slide.
    /// </summary>
    public class VideoSizeIndicator : BaseUserControl
    {
        // slide image
        private static readonly int SlideWidth = 686;
        /// <summary>
        /// Reference slide size. Video dimensions are measured against it to give the fraction of
        /// the slide covered.
        /// </summary>
        private static readonly int SlideHeight = 424;

        // image generated to display
        private Image videoImage;

        // designer components
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Gets or sets VideoWidth.
        /// </summary>
        public int VideoWidth
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets VideoHeight.
        /// </summary>
        public int VideoHeight
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoSizeIndicator"/> class.
        /// </summary>
        public VideoSizeIndicator()
        {
            InitializeComponent();

            // The resource name must match the embedded file exactly, or the stream is null and
            // construction fails.
            videoImage = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("Zaldaren.Common.Video.Encoding.UI.Resources.SlideVideo.png"));
        }

        /// <summary>
        /// OnPaint event
        /// </summary>
        /// <param name="e">
        /// PaintEventArgs object
        /// </param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // calculate all of the positioning and sizing information
            float xScale = (float)Math.Min(((float)this.VideoWidth / (float)SlideWidth), 1.0);
            float yScale = (float)Math.Min(((float)this.VideoHeight / (float)SlideHeight), 1.0);

            // Four pixels are taken off to leave a two-pixel margin on each side. Example: with
            // the 69-pixel default width and a 343-pixel wide video, xScale is 0.5 and width is
            // round(65 * 0.5) = 33.
            int width = (int)Math.Round((double)(((float)(this.Width - 4)) * xScale));
            int height = (int)Math.Round((double)(((float)(this.Height - 4)) * yScale));

            // The image is pinned to the top-right corner, inside the two-pixel margin.
            int x = this.Width - 2 - width;
            int y = 2;

            // draw the scaled image at the point and width and height
            e.Graphics.DrawImage(videoImage, new Rectangle(x, y, width, height));            
        }

        /// <summary>
        /// This method is used to dispose of memory.
        /// </summary>
        /// <param name="disposing">
        /// Boolean value if we are disposing
        /// </param>
        protected override void Dispose(bool disposing) 
        {
            if (disposing && (components != null)) 
            {
                components.Dispose();
            }

            if (disposing && (videoImage != null))
            {
                videoImage.Dispose();
                videoImage = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // VideoSizeIndicator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::Zaldaren.Common.Video.Encoding.UI.Properties.Resources.SlideBackground;
            this.Name = "VideoSizeIndicator";
            this.Size = new System.Drawing.Size(69, 44);
            this.ResumeLayout(false);

        } // end of InitializeComponent method
    } // end of VideoSizeIndicator class
} // end of namespace
