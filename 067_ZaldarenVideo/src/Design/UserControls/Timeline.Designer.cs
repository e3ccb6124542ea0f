namespace Zaldaren.Video.Design.UserControls
{
    using System.Windows.Forms;

    using Zaldaren.Video.Design.CustomControls;

    /// <summary>
    /// Combines all timeline into one control for reusability.
    /// </summary>
    public sealed partial class Timeline
    {
        private System.ComponentModel.IContainer components = null;

        private Panel panelFooter;

        private Zaldaren.Windows.Forms.Metro.MetroHScrollBar hScrollBar;
        private Panel panelZoom;

        public TimeLineControl timeLineControl;

        private Zaldaren.Windows.Forms.Metro.MetroZoomSlider timeLineZoomControl;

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
            this.components = new System.ComponentModel.Container();
            this.panelFooter = new System.Windows.Forms.Panel();
            this.hScrollBar = new Zaldaren.Windows.Forms.Metro.MetroHScrollBar();
            this.panelZoom = new System.Windows.Forms.Panel();
            this.timeLineZoomControl = new Zaldaren.Windows.Forms.Metro.MetroZoomSlider();
            this.timeLineControl = new Zaldaren.Video.Design.CustomControls.TimeLineControl(this.components);
            this.panelFooter.SuspendLayout();
            this.panelZoom.SuspendLayout();
            this.timeLineControl.SuspendLayout();
            this.SuspendLayout();
            //
            // panelFooter
            //
            this.panelFooter.Controls.Add(this.hScrollBar);
            this.panelFooter.Controls.Add(this.panelZoom);
            this.panelFooter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelFooter.Location = new System.Drawing.Point(0, 27);
            this.panelFooter.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.panelFooter.Name = "panelFooter";
            this.panelFooter.Size = new System.Drawing.Size(800, 18);
            this.panelFooter.TabIndex = 0;
            //
            // hScrollBar
            //
            this.hScrollBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.hScrollBar.Enabled = false;
            this.hScrollBar.LargeChange = 2;
            this.hScrollBar.Location = new System.Drawing.Point(160, 0);
            this.hScrollBar.Maximum = 1000;
            this.hScrollBar.Name = "hScrollBar";
            this.hScrollBar.Size = new System.Drawing.Size(640, 18);
            this.hScrollBar.TabIndex = 1;
            this.hScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hScrollBar_Scroll);
            //
            // panelZoom
            //
            this.panelZoom.BackColor = System.Drawing.Color.Transparent;
            this.panelZoom.Controls.Add(this.timeLineZoomControl);
            this.panelZoom.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelZoom.Location = new System.Drawing.Point(0, 0);
            this.panelZoom.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.panelZoom.Name = "panelZoom";
            this.panelZoom.Size = new System.Drawing.Size(160, 18);
            this.panelZoom.TabIndex = 0;
            //
            // timeLineZoomControl
            //
            this.timeLineZoomControl.BackColor = System.Drawing.SystemColors.Control;
            this.timeLineZoomControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.timeLineZoomControl.ForeColor = System.Drawing.Color.Black;
            this.timeLineZoomControl.Location = new System.Drawing.Point(0, 0);
            this.timeLineZoomControl.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.timeLineZoomControl.MaxVal = 9;
            this.timeLineZoomControl.MinVal = 0;
            this.timeLineZoomControl.Name = "timeLineZoomControl";
            this.timeLineZoomControl.Size = new System.Drawing.Size(160, 18);
            this.timeLineZoomControl.TabIndex = 0;
            this.timeLineZoomControl.Value = 0;
            //
            // timeLineControl
            //
            this.timeLineControl.Controls.Add(this.panelFooter);
            this.timeLineControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.timeLineControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.timeLineControl.LastRulerWidthPixels = 0;
            this.timeLineControl.Location = new System.Drawing.Point(0, 0);
            this.timeLineControl.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.timeLineControl.Name = "timeLineControl";
            this.timeLineControl.OriginalVideoEndMilliseconds = 0;
            this.timeLineControl.RulerPlayheadMilliseconds = 0;
            this.timeLineControl.RulerTrimEndLocationMilliseconds = 0;
            this.timeLineControl.RulerTrimStartLocationMilliseconds = 0;
            this.timeLineControl.Size = new System.Drawing.Size(800, 45);
            this.timeLineControl.TabIndex = 1;
            this.timeLineControl.Text = "timeLineControl";
            this.timeLineControl.TrimEnabled = false;
            //
            // Timeline
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.timeLineControl);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.Name = "Timeline";
            this.Size = new System.Drawing.Size(800, 45);
            this.panelFooter.ResumeLayout(false);
            this.panelZoom.ResumeLayout(false);
            this.timeLineControl.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
