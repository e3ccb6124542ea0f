using System.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Windows.Forms
{
    partial class ProgressPanel
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox pictureBoxWaiting;
        private MetroProgressBar progressBar;
        private PanelEx panelProgress;
        private MetroLabel labelStatus;
        private MetroLabel labelBusyStatus;

        public bool ShowProgress
        {
            get { return this.panelProgress.Visible; }
            set
            {
                if (value)
                {
                    this.panelProgress.Show();
                    this.labelBusyStatus.Hide();
                }
                else
                {
                    this.panelProgress.Hide();
                    this.labelBusyStatus.Show();
                }
            }
        }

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pictureBoxWaiting = new System.Windows.Forms.PictureBox();
            this.progressBar = new Zaldaren.Windows.Forms.Metro.MetroProgressBar();
            this.panelProgress = new PanelEx();
            this.labelStatus = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.labelBusyStatus = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWaiting)).BeginInit();
            this.panelProgress.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBoxWaiting
            // 
            this.pictureBoxWaiting.Location = new System.Drawing.Point(81, 30);
            this.pictureBoxWaiting.Name = "pictureBoxWaiting";
            this.pictureBoxWaiting.Size = new System.Drawing.Size(49, 49);
            this.pictureBoxWaiting.TabIndex = 0;
            this.pictureBoxWaiting.TabStop = false;
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(3, 3);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(331, 13);
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBar.TabIndex = 1;
            // 
            // panelProgress
            // 
            this.panelProgress.Controls.Add(this.labelStatus);
            this.panelProgress.Controls.Add(this.progressBar);
            this.panelProgress.Location = new System.Drawing.Point(15, 119);
            this.panelProgress.Name = "panelProgress";
            this.panelProgress.Size = new System.Drawing.Size(337, 47);
            this.panelProgress.TabIndex = 2;
            // 
            // labelStatus
            // 
            this.labelStatus.AutoSize = true;
            this.labelStatus.Location = new System.Drawing.Point(6, 20);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(0, 17);
            this.labelStatus.TabIndex = 2;
            // 
            // labelBusyStatus
            // 
            this.labelBusyStatus.AutoSize = true;
            this.labelBusyStatus.Location = new System.Drawing.Point(12, 82);
            this.labelBusyStatus.Name = "labelBusyStatus";
            this.labelBusyStatus.Size = new System.Drawing.Size(202, 17);
            this.labelBusyStatus.TabIndex = 3;
            this.labelBusyStatus.Text = "Loading Presentation Information";
            this.labelBusyStatus.Resize += new System.EventHandler(this.labelBusyStatus_Resize);
            // 
            // ProgressPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.labelBusyStatus);
            this.Controls.Add(this.panelProgress);
            this.Controls.Add(this.pictureBoxWaiting);
            this.Name = "ProgressPanel";
            this.Size = new System.Drawing.Size(536, 330);
            this.Resize += new System.EventHandler(this.ImportProgress_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWaiting)).EndInit();
            this.panelProgress.ResumeLayout(false);
            this.panelProgress.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
