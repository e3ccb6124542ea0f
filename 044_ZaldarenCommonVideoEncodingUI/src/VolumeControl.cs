/*
 * Shows a volume gain as a percentage with a trackbar running from -100 to 300 and a label that
 * reads the current value followed by a percent sign; the Gain setter and the Scroll handler both
 * refresh that label.
 */
namespace Zaldaren.Common.Video.Encoding.UI
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    using Zaldaren.Windows.Forms;

    /// <summary>
    /// This user control is used to display the gain of the volume.
    /// </summary>
    public class VolumeControl : BaseUserControl
    {
        private Zaldaren.Windows.Forms.TrackBarEx trackbarchange;
        private Label labelNeg;
        private Label labelNone;
        private Label labelPos;
        private Label labelChange;
        private Label labelValue;
        private IContainer components;
        
        public VolumeControl()
            : base()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the volume level as a percentage
        /// </summary>
        public int Gain
        {
            get
            {
                return trackbarchange.Value;
            }

            set
            {
                // The label is refreshed here as well as in the Scroll handler, so values set from
                // code also show; a gain of 50 reads as "50%".
                trackbarchange.Value = value;
                labelValue.Text = trackbarchange.Value.ToString() + "%";
            }
        }

        private void trackbarchange_Scroll(object sender, EventArgs e)
        {
            // Keeps the label in step while the user drags the trackbar.
            labelValue.Text = trackbarchange.Value.ToString() + "%";
        }

        #region Component Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The -100%, 0% and 300% labels are fixed text, not derived from Minimum and Maximum, so
        /// changing the range means editing them too.
        /// </summary>
        private void InitializeComponent()
        {
            this.trackbarchange = new Zaldaren.Windows.Forms.TrackBarEx();
            this.labelNeg = new System.Windows.Forms.Label();
            this.labelNone = new System.Windows.Forms.Label();
            this.labelPos = new System.Windows.Forms.Label();
            this.labelChange = new System.Windows.Forms.Label();
            this.labelValue = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.trackbarchange)).BeginInit();
            this.SuspendLayout();
            // 
            // trackbarchange
            // 
            this.trackbarchange.LargeChange = 10;
            this.trackbarchange.Location = new System.Drawing.Point(16, 32);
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
            this.labelNeg.Location = new System.Drawing.Point(13, 64);
            this.labelNeg.Name = "labelNeg";
            this.labelNeg.Size = new System.Drawing.Size(40, 13);
            this.labelNeg.TabIndex = 5;
            this.labelNeg.Text = "-100%";
            // 
            // labelNone
            // 
            this.labelNone.AutoSize = true;
            this.labelNone.BackColor = System.Drawing.Color.Transparent;
            this.labelNone.Location = new System.Drawing.Point(86, 64);
            this.labelNone.Name = "labelNone";
            this.labelNone.Size = new System.Drawing.Size(24, 13);
            this.labelNone.TabIndex = 6;
            this.labelNone.Text = "0%";
            // 
            // labelPos
            // 
            this.labelPos.AutoSize = true;
            this.labelPos.BackColor = System.Drawing.Color.Transparent;
            this.labelPos.Location = new System.Drawing.Point(283, 64);
            this.labelPos.Name = "labelPos";
            this.labelPos.Size = new System.Drawing.Size(36, 13);
            this.labelPos.TabIndex = 7;
            this.labelPos.Text = "300%";
            // 
            // labelChange
            // 
            this.labelChange.AutoSize = true;
            this.labelChange.BackColor = System.Drawing.Color.Transparent;
            this.labelChange.Location = new System.Drawing.Point(3, 12);
            this.labelChange.Name = "labelChange";
            this.labelChange.Size = new System.Drawing.Size(165, 13);
            this.labelChange.TabIndex = 8;
            this.labelChange.Text = "Increase or decrease volume by:";
            // 
            // labelValue
            // 
            this.labelValue.AutoSize = true;
            this.labelValue.BackColor = System.Drawing.Color.Transparent;
            this.labelValue.Location = new System.Drawing.Point(179, 12);
            this.labelValue.Name = "labelValue";
            this.labelValue.Size = new System.Drawing.Size(24, 13);
            this.labelValue.TabIndex = 9;
            this.labelValue.Text = "0%";
            // 
            // VolumeControl
            // 
            this.Controls.Add(this.labelValue);
            this.Controls.Add(this.labelChange);
            this.Controls.Add(this.labelPos);
            this.Controls.Add(this.labelNeg);
            this.Controls.Add(this.labelNone);
            this.Controls.Add(this.trackbarchange);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "VolumeControl";
            this.Size = new System.Drawing.Size(320, 93);
            ((System.ComponentModel.ISupportInitialize)(this.trackbarchange)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion Component Designer            
    }
}
