/*
 * A publish-target panel that adds a Learn More button and a picture box to the progress bar and
 * label it inherits, moves those inherited controls, and on each resize stretches the picture box
 * between two rules drawn in the background with 28-pixel side margins.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms
{

    [ToolboxItem(false)]
    public class OnlineTarget : BaseTarget
    {

        private ZaldarenButton buttonLearnMore;

        public PictureBox pictureBox;

        private System.ComponentModel.IContainer components;

        public OnlineTarget()
        {
            InitializeComponent();
        }

        public OnlineTarget(IPublishTarget target) : base(target)
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.buttonLearnMore = new Zaldaren.Windows.Forms.ZaldarenButton();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(28, 369);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(1036, 23);
            // 
            // labelProgress
            // 
            this.labelProgress.Location = new System.Drawing.Point(28, 400);
            this.labelProgress.Name = "labelProgress";
            // 
            // buttonLearnMore
            // 
            this.buttonLearnMore.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonLearnMore.Location = new System.Drawing.Point(336, 312);
            this.buttonLearnMore.Name = "buttonLearnMore";
            this.buttonLearnMore.Size = new System.Drawing.Size(89, 24);
            this.buttonLearnMore.TabIndex = 0;
            this.buttonLearnMore.Text = "&Learn More...";
            // 
            // pictureBox
            // 
            this.pictureBox.Location = new System.Drawing.Point(72, 136);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.TabIndex = 1;
            this.pictureBox.TabStop = false;
            // 
            // OnlineTarget
            // 
            this.Controls.Add(this.buttonLearnMore);
            this.Controls.Add(this.pictureBox);
            this.Name = "OnlineTarget";
            this.Size = new System.Drawing.Size(1092, 762);
            this.Resize += new System.EventHandler(this.OnlineTarget_Resize);
            this.Controls.SetChildIndex(this.pictureBox, 0);
            this.Controls.SetChildIndex(this.buttonLearnMore, 0);
            this.Controls.SetChildIndex(this.labelProgress, 0);
            this.Controls.SetChildIndex(this.progressBar, 0);
            this.ResumeLayout(false);

        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            base.OnPaintBackground(pevent);

            Graphics g = pevent.Graphics;

            int x = ClientSize.Width - 56;

            DrawLine(g, new Rectangle(28, 89, x, 6));
            DrawLine(g, new Rectangle(28, this.ClientSize.Height - 47, x, 6));
        }


        private void OnlineTarget_Resize(object sender, System.EventArgs e)
        {
            // At the designer size of 1092×762 this gives a box at (28, 98) of 1036×616, just
            // below the top rule at 89–95 and ending above the bottom rule at 715.
            pictureBox.SetBounds(28, 98, this.ClientSize.Width - 56, this.ClientSize.Height - 96 - 50, BoundsSpecified.All);
        }

    }

}
