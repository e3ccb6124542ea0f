/*
 * A modal dialog for picking a volume change as a percentage on a track bar that runs from -100 to
 * 300 in steps of 5, or 10 for a large change. A label beside the slider shows the chosen value,
 * and both the Gain setter and the scroll handler keep it current. The static ShowChangeVolumeFile
 * fills the dialog with the caller's gain, shows it centred on the owner, and writes the value
 * back only when the user accepts.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;

using Zaldaren.Windows.Forms;

namespace Zaldaren.Common.Video.Encoding.UI
{
	public class ChangeVolumeForm : Zaldaren.Windows.Forms.BaseDialogForm
	{
        private Zaldaren.Windows.Forms.TrackBarEx trackbarchange;
        private System.Windows.Forms.Label labelNeg;
        private System.Windows.Forms.Label labelNone;
        private System.Windows.Forms.Label labelPos;
        private System.Windows.Forms.Label labelChange;
        private System.Windows.Forms.Label labelValue;
        private Zaldaren.Windows.Forms.LinkLabelEx linkLabelExVolumeOnlyInPublished;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

		public ChangeVolumeForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			HelpIndex = 1;
			ShowHelpLink = true;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

        /// <summary>
        /// Percentage change held by the track bar. The setter builds the label from the track
        /// bar's Value after assigning it, so the label shows what the control actually holds.
        /// </summary>
        public int Gain
        {
            get
            {
                return trackbarchange.Value;
            }
            set
            {
                trackbarchange.Value = value;
                labelValue.Text = trackbarchange.Value.ToString() + "%";
            }
        }

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            this.trackbarchange = new Zaldaren.Windows.Forms.TrackBarEx();
            this.labelNeg = new System.Windows.Forms.Label();
            this.labelNone = new System.Windows.Forms.Label();
            this.labelPos = new System.Windows.Forms.Label();
            this.labelChange = new System.Windows.Forms.Label();
            this.labelValue = new System.Windows.Forms.Label();
            this.linkLabelExVolumeOnlyInPublished = new Zaldaren.Windows.Forms.LinkLabelEx();
            this.bottomPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackbarchange)).BeginInit();
            this.SuspendLayout();
            // 
            // bottomPanel
            // 
            this.bottomPanel.Location = new System.Drawing.Point(0, 168);
            this.bottomPanel.Size = new System.Drawing.Size(338, 40);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(251, 9);
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(170, 9);
            // 
            // informationPanel
            // 
            this.informationPanel.Content = "Increase or decrease the volume of the video";
            this.informationPanel.Size = new System.Drawing.Size(338, 61);
            this.informationPanel.Title = "Change Volume";
            // 
            // learnMoreLabel
            // 
            this.learnMoreLabel.Location = new System.Drawing.Point(3, 9);
            this.learnMoreLabel.Size = new System.Drawing.Size(161, 23);
            // 
            // trackbarchange
            // 
            this.trackbarchange.LargeChange = 10;
            this.trackbarchange.Location = new System.Drawing.Point(21, 94);
            this.trackbarchange.Maximum = 300;
            this.trackbarchange.Minimum = -100;
            this.trackbarchange.Name = "trackbarchange";
            this.trackbarchange.Size = new System.Drawing.Size(288, 45);
            this.trackbarchange.SmallChange = 5;
            this.trackbarchange.TabIndex = 0;
            this.trackbarchange.TickFrequency = 10;
            this.trackbarchange.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackbarchange.Scroll += new System.EventHandler(this.trackbarchange_Scroll);
            // 
            // labelNeg
            // 
            this.labelNeg.AutoSize = true;
            this.labelNeg.BackColor = System.Drawing.Color.Transparent;
            this.labelNeg.Location = new System.Drawing.Point(18, 126);
            this.labelNeg.Name = "labelNeg";
            this.labelNeg.Size = new System.Drawing.Size(40, 13);
            this.labelNeg.TabIndex = 5;
            this.labelNeg.Text = "-100%";
            // 
            // labelNone
            // 
            this.labelNone.AutoSize = true;
            this.labelNone.BackColor = System.Drawing.Color.Transparent;
            this.labelNone.Location = new System.Drawing.Point(91, 126);
            this.labelNone.Name = "labelNone";
            this.labelNone.Size = new System.Drawing.Size(24, 13);
            this.labelNone.TabIndex = 6;
            this.labelNone.Text = "0%";
            // 
            // labelPos
            // 
            this.labelPos.AutoSize = true;
            this.labelPos.BackColor = System.Drawing.Color.Transparent;
            this.labelPos.Location = new System.Drawing.Point(288, 126);
            this.labelPos.Name = "labelPos";
            this.labelPos.Size = new System.Drawing.Size(36, 13);
            this.labelPos.TabIndex = 7;
            this.labelPos.Text = "300%";
            // 
            // labelChange
            // 
            this.labelChange.AutoSize = true;
            this.labelChange.BackColor = System.Drawing.Color.Transparent;
            this.labelChange.Location = new System.Drawing.Point(8, 74);
            this.labelChange.Name = "labelChange";
            this.labelChange.Size = new System.Drawing.Size(165, 13);
            this.labelChange.TabIndex = 8;
            this.labelChange.Text = "Increase or decrease volume by:";
            // 
            // labelValue
            // 
            this.labelValue.AutoSize = true;
            this.labelValue.BackColor = System.Drawing.Color.Transparent;
            this.labelValue.Location = new System.Drawing.Point(184, 74);
            this.labelValue.Name = "labelValue";
            this.labelValue.Size = new System.Drawing.Size(24, 13);
            this.labelValue.TabIndex = 9;
            this.labelValue.Text = "0%";
            // 
            // linkLabelExVolumeOnlyInPublished
            // 
            this.linkLabelExVolumeOnlyInPublished.AutoSize = true;
            this.linkLabelExVolumeOnlyInPublished.BackColor = System.Drawing.Color.Transparent;
            this.linkLabelExVolumeOnlyInPublished.Command = null;
            this.linkLabelExVolumeOnlyInPublished.Image = null;
            this.linkLabelExVolumeOnlyInPublished.LeftMargin = 0;
            this.linkLabelExVolumeOnlyInPublished.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.linkLabelExVolumeOnlyInPublished.Location = new System.Drawing.Point(8, 143);
            this.linkLabelExVolumeOnlyInPublished.Name = "linkLabelExVolumeOnlyInPublished";
            this.linkLabelExVolumeOnlyInPublished.Size = new System.Drawing.Size(287, 24);
            this.linkLabelExVolumeOnlyInPublished.TabIndex = 10;
            this.linkLabelExVolumeOnlyInPublished.Text = "Volume changes will only be heard in published video";
            this.linkLabelExVolumeOnlyInPublished.Click += new System.EventHandler(this.linkLabelExVolumeOnlyInPublished_Click);
            // 
            // ChangeVolumeForm
            // 
            this.ClientSize = new System.Drawing.Size(338, 208);
            this.Controls.Add(this.linkLabelExVolumeOnlyInPublished);
            this.Controls.Add(this.labelValue);
            this.Controls.Add(this.labelChange);
            this.Controls.Add(this.labelPos);
            this.Controls.Add(this.labelNeg);
            this.Controls.Add(this.labelNone);
            this.Controls.Add(this.trackbarchange);
            this.Name = "ChangeVolumeForm";
            this.Text = "Change Volume";
            this.Controls.SetChildIndex(this.trackbarchange, 0);
            this.Controls.SetChildIndex(this.labelNone, 0);
            this.Controls.SetChildIndex(this.labelNeg, 0);
            this.Controls.SetChildIndex(this.labelPos, 0);
            this.Controls.SetChildIndex(this.labelChange, 0);
            this.Controls.SetChildIndex(this.labelValue, 0);
            this.Controls.SetChildIndex(this.linkLabelExVolumeOnlyInPublished, 0);
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.Controls.SetChildIndex(this.informationPanel, 0);
            this.bottomPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.trackbarchange)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        /// <summary>
        /// Returns true and updates gain only when the dialog closes with OK; on Cancel, gain keeps
        /// the value the caller passed in.
        /// </summary>
        public static bool ShowChangeVolumeFile(Form ownerform, ref int gain)
        {
            bool bReturn = false;
            ChangeVolumeForm dlg = new ChangeVolumeForm();
            try
            {
                dlg.Gain = gain;
                dlg.StartPosition = FormStartPosition.CenterParent;
                if (dlg.ShowDialog(ownerform) == DialogResult.OK)
                {
                    gain = dlg.Gain;
                    bReturn = true;
                }
            }
            finally
            {
                // Runs in finally, so the dialog is disposed even if ShowDialog throws.
                dlg.Dispose();
                dlg = null;
            }
            return bReturn;
        }

        /// <summary>
        /// Keeps the label in step while the user drags the slider; changes made in code go through
        /// the Gain setter instead.
        /// </summary>
        private void trackbarchange_Scroll(object sender, EventArgs e)
        {
            labelValue.Text = trackbarchange.Value.ToString() + "%";
        }

        private void linkLabelExVolumeOnlyInPublished_Click(object sender, EventArgs e)
        {
            MainForm.LaunchHelpURL(Properties.Resources.REDIRECT_LINK_VOLUME_ONLY_IN_PUBLISHED);
        }
	}
}
