using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;

using ElbeLia.Properties;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms;
using Zaldaren.Drawing;

namespace ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.Templates
{
    sealed class DownloadlinkPanel : Panel
    {
        public DownloadlinkPanel()
        {
            SetStyle(
                ControlStyles.UserPaint |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer, true);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            Hovered = true;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Hovered = true;
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            Hovered = false;
        }

        bool hovered;
        public bool Hovered
        {
            get { return hovered; }
            set
            {
                if (hovered != value)
                {
                    hovered = value;
                    this.Invalidate();
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            using (StringFormat format = new StringFormat(StringFormat.GenericDefault))
            {
                g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;

                using (DeviceIndependentFont font = new DeviceIndependentFont(MetroTheme.SemiBoldFontname, 16f, FontStyle.Regular, GraphicsUnit.Pixel))
                using (SolidBrush options = new SolidBrush(MetroTheme.ColorTable.WindowTextColor))
                {
                    g.DrawString(Properties.Resources.NoTemplatesInstalled, font, options, 90, 26, format);
                }

                FontStyle style = FontStyle.Regular;

                if (Hovered)
                {
                    style |= FontStyle.Underline;
                }

                using (DeviceIndependentFont normalFont = new DeviceIndependentFont(MetroTheme.Fontname, 12f, style, GraphicsUnit.Pixel))
                using (SolidBrush learnMore = new SolidBrush(MetroTheme.ColorTable.LearnMoreColor.Down(0.2f)))
                {
                    g.DrawString(Properties.Resources.LearnMoreAboutTemplates, normalFont, learnMore, 90, 50, format);
                }
            }
        }
    }

    public sealed class DownloadPanel : BaseUserControl
    {
        private System.ComponentModel.IContainer components = null;

        public DownloadPanel()
        {
            InitializeComponent();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            LayoutControls();
        }

        void LayoutControls()
        {
            CenterControl(errorPanel, this.Size);
        }

        void CenterControl(Control control, Size size)
        {
            control.Left = (int)Math.Round((double)(size.Width - control.Width) / 2);
            control.Top = (int)Math.Round((double)(size.Height - control.Height) / 2);
        }


        // Expose events.
        public event EventHandler Clicked
        {
            add { errorPanel.Click += value; }
            remove { errorPanel.Click -= value; }
        }

        #region Component Designer generated code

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
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DownloadPanel));
            this.errorPanel = new DownloadlinkPanel();
            this.SuspendLayout();
            // 
            // errorPanel
            // 
            resources.ApplyResources(this.errorPanel, "errorPanel");
            this.errorPanel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.errorPanel.Hovered = false;
            this.errorPanel.Name = "errorPanel";
            // 
            // DownloadPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.errorPanel);
            this.Name = "DownloadPanel";
            this.ResumeLayout(false);

        }

        #endregion

        private DownloadlinkPanel errorPanel;
    }
}
