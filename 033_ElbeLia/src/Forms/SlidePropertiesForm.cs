/*
 * A dialog hosting a SlideSidePanel for one slide, set through the Slide property, which reads and
 * writes the panel's exSlide. Whenever the panel raises RequestedHeightChanged, the dialog
 * recomputes its own size from the panel's position. SaveChanges writes back only when the panel
 * reports changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Zaldaren;
using ElbeLia.Forms.SidePanels;
using ElbeLia.Properties;
using ElbeLia.Slides;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Forms
{
    internal sealed class SlidePropertiesForm : BaseDialogForm
    {
        private System.ComponentModel.IContainer components;
        private SlideSidePanel slideSidePanel;

        protected override InProductContentId? InProductContentId => Zaldaren.InProductContentId.SlidePropertiesWindow;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] 
        public IStorylineSlideBase Slide
        {
            get { return slideSidePanel.exSlide; }
            set { slideSidePanel.exSlide = value; }
        }

        public SlidePropertiesForm()
        {
            InitializeComponent();
            // Subscribed after InitializeComponent, because the panel is created there.
            slideSidePanel.RequestedHeightChanged += SlideSidePanel_RequestedHeightChanged;

            Text = Properties.Resources.SlideProperties;
        }
        
        public void SaveChanges()
        {
            // Skips the save when the panel reports nothing changed.
            if (slideSidePanel.ChangesMade())
            {
                slideSidePanel.SaveChanges();
            }
        }

        private Size GetDialogSize()
        {
            // The width is the panel's maximum width (380); the height is the panel's Bottom plus
            // the bottom panel's height, its vertical margin and the caption height, e.g. 434 + 69
            // + margin + caption.
            int width = slideSidePanel.MaximumSize.Width;
            int height = slideSidePanel.Bottom + bottomPanel.Height + bottomPanel.Margin.Vertical + CaptionHeight;

            return new Size(width, height);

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
            this.slideSidePanel = new ElbeLia.Forms.SidePanels.SlideSidePanel();
            this.bottomPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // bottomPanel
            // 
            this.bottomPanel.Location = new System.Drawing.Point(0, 434);
            this.bottomPanel.Size = new System.Drawing.Size(357, 69);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(264, 18);
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(176, 18);
            // 
            // slideSidePanel
            // 
            this.slideSidePanel.AutoScroll = true;
            this.slideSidePanel.AutoSize = true;
            this.slideSidePanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.slideSidePanel.BackColor = System.Drawing.Color.Transparent;
            this.slideSidePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.slideSidePanel.Location = new System.Drawing.Point(0, 0);
            this.slideSidePanel.Margin = new System.Windows.Forms.Padding(0);
            this.slideSidePanel.MaximumSize = new System.Drawing.Size(380, 600);
            this.slideSidePanel.MinimumSize = new System.Drawing.Size(328, 0);
            this.slideSidePanel.Name = "slideSidePanel";
            this.slideSidePanel.Padding = new System.Windows.Forms.Padding(12);
            this.slideSidePanel.ShowThumbnail = false;
            this.slideSidePanel.Size = new System.Drawing.Size(357, 459);
            this.slideSidePanel.TabIndex = 2;
            // 
            // SlidePropertiesForm
            // 
            this.ClientSize = new System.Drawing.Size(357, 503);
            this.Controls.Add(this.slideSidePanel);
            this.Name = "SlidePropertiesForm";
            this.Text = "SlidePropertiesForm";
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.Controls.SetChildIndex(this.slideSidePanel, 0);
            this.bottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void SlideSidePanel_RequestedHeightChanged(object sender, EventArgs e)
        {
            this.Size = GetDialogSize();
        }
    }
}
