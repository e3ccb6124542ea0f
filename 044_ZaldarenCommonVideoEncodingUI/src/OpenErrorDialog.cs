/*
 * Shows the cannot-load-video error. On load it plays the system Hand sound, fills the label from
 * the ERROR_VIDEO_CANNOTLOAD resource and sets HelpIndex to 2. The designer code hides Cancel,
 * leaving OK, shows the learn-more label and turns the information panel off.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Media;
using System.Text;
using System.Windows.Forms;
using Zaldaren.Windows.Forms;
using Zaldaren.Media;
using Zaldaren.Common.Video.Encoding.UI.Properties;

namespace Zaldaren.Common.Video.Encoding.UI
{
    public class OpenErrorDialog : BaseDialogForm
    {

        private System.ComponentModel.IContainer components;
        
        private System.Windows.Forms.Label labelErrorText;
        private System.Windows.Forms.PictureBox pictureBox1;

        /// <summary>
        /// Creates a new instance of the open error dialog.
        /// </summary>
        public OpenErrorDialog()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            // The base runs first, so its Load handling happens before the text and help index are
            // set.
            base.OnLoad(e);

            SystemSounds.Hand.Play();

            this.labelErrorText.Text = Properties.Resources.ERROR_VIDEO_CANNOTLOAD;

            this.HelpIndex = 2;
        }

        /// <summary>
        /// Disposes all items in the container.
        /// </summary>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpenErrorDialog));
            this.labelErrorText = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.bottomPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // bottomPanel
            // 
            this.bottomPanel.Location = new System.Drawing.Point(0, 60);
            this.bottomPanel.Size = new System.Drawing.Size(420, 43);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(443, 10);
            this.cancelButton.Visible = false;
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(334, 10);
            // 
            // learnMoreLabel
            // 
            this.learnMoreLabel.Size = new System.Drawing.Size(319, 24);
            this.learnMoreLabel.Visible = true;
            // 
            // labelErrorText
            // 
            this.labelErrorText.BackColor = System.Drawing.Color.Transparent;
            this.labelErrorText.Location = new System.Drawing.Point(63, 9);
            this.labelErrorText.Name = "labelErrorText";
            this.labelErrorText.Size = new System.Drawing.Size(346, 41);
            this.labelErrorText.TabIndex = 2;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(12, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(32, 32);
            this.pictureBox1.TabIndex = 3;
            this.pictureBox1.TabStop = false;
            // 
            // OpenErrorDialog
            // 
            this.ClientSize = new System.Drawing.Size(420, 103);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.labelErrorText);
            this.Name = "OpenErrorDialog";
            this.ShowInformationPanel = false;
            this.Text = "Zaldaren Video Encoder \'09";
            this.Controls.SetChildIndex(this.labelErrorText, 0);
            this.Controls.SetChildIndex(this.pictureBox1, 0);
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.Controls.SetChildIndex(this.informationPanel, 0);
            this.bottomPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        

        #endregion

    }
}
