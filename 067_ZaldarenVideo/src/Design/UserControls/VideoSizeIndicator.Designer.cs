namespace Zaldaren.Video.Design.UserControls
{
    using System.Windows.Forms;

    public sealed partial class VideoSizeIndicator
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            if (disposing && (videoImage != null))
            {
                videoImage.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();

            // Control
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = Zaldaren.Video.Properties.Resources.SlideBackground;
            this.Name = "VideoSizeIndicator";
            this.Size = new System.Drawing.Size(69, 44);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
