/*
 * A modal dialog that lets the user pick an integer gain on a track bar running from -100 to 100,
 * with a label showing the current value as a formatted percentage. ShowChangeVolumeFile loads the
 * caller's gain into the bar, shows the dialog and, only on OK, writes the chosen value back
 * through the ref parameter. The bar's Scroll and ValueChanged events both refresh the label
 * through UpdatePercentageValue.
 */
using System;
using System.Windows.Forms;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Audio.Dialogs
{
    using Properties = Zaldaren.Audio.Properties.Resources;

    public sealed class ChangeVolumeForm : Zaldaren.Audio.Design.Dialogs.AudioBaseDialogForm
    {
        #region Initialize

        protected override InProductContentId? InProductContentId => Zaldaren.InProductContentId.HelpConverterForm;

        private MetroLabel labelChange;
        private MetroLabel labelValue;
        private MetroLabel labelPos;
        private MetroLabel labelNone;
        private MetroLabel labelNeg;
        private MetroTrackBar trackbarchange;
        private readonly System.ComponentModel.Container components;

        public ChangeVolumeForm()
        {
            InitializeComponent();
            Icon = ZaldarenApplication.AppIcon;
            ShowHelpLink = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Reads and writes the track bar directly, so the usable range is the bar's own, -100 to
        /// 100 as set in InitializeComponent.
        /// </summary>
        public int Gain
        {
            get =>  trackbarchange.Value;
            set => trackbarchange.Value = value;
        }

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ChangeVolumeForm));
            this.labelChange = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.labelValue = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.trackbarchange = new Zaldaren.Windows.Forms.Metro.MetroTrackBar();
            this.labelPos = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.labelNone = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.labelNeg = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.bottomPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackbarchange)).BeginInit();
            this.SuspendLayout();
            // 
            // bottomPanel
            // 
            resources.ApplyResources(this.bottomPanel, "bottomPanel");
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            // 
            // learnMoreLabel
            // 
            resources.ApplyResources(this.learnMoreLabel, "learnMoreLabel");
            // 
            // labelChange
            // 
            resources.ApplyResources(this.labelChange, "labelChange");
            this.labelChange.Name = "labelChange";
            // 
            // labelValue
            // 
            resources.ApplyResources(this.labelValue, "labelValue");
            this.labelValue.Name = "labelValue";
            // 
            // trackbarchange
            // 
            resources.ApplyResources(this.trackbarchange, "trackbarchange");
            this.trackbarchange.LargeChange = 10;
            this.trackbarchange.Maximum = 100;
            this.trackbarchange.Minimum = -100;
            this.trackbarchange.Name = "trackbarchange";
            this.trackbarchange.SmallChange = 5;
            this.trackbarchange.TickFrequency = 10;
            this.trackbarchange.Scroll += new System.EventHandler(trackbarchange_Scroll);
            this.trackbarchange.ValueChanged += new System.EventHandler(trackbarchange_ValueChanged);
            // 
            // labelPos
            // 
            resources.ApplyResources(this.labelPos, "labelPos");
            this.labelPos.Name = "labelPos";
            // 
            // labelNone
            // 
            resources.ApplyResources(this.labelNone, "labelNone");
            this.labelNone.Name = "labelNone";
            // 
            // labelNeg
            // 
            resources.ApplyResources(this.labelNeg, "labelNeg");
            this.labelNeg.Name = "labelNeg";
            // 
            // ChangeVolumeForm
            //
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.trackbarchange);
            this.Controls.Add(this.labelPos);
            this.Controls.Add(this.labelNone);
            this.Controls.Add(this.labelNeg);
            this.Controls.Add(this.labelValue);
            this.Controls.Add(this.labelChange);
            this.Name = "ChangeVolumeForm";
            this.Controls.SetChildIndex(this.labelChange, 0);
            this.Controls.SetChildIndex(this.labelValue, 0);
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.Controls.SetChildIndex(this.labelNeg, 0);
            this.Controls.SetChildIndex(this.labelNone, 0);
            this.Controls.SetChildIndex(this.labelPos, 0);
            this.Controls.SetChildIndex(this.trackbarchange, 0);
            this.bottomPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.trackbarchange)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private void trackbarchange_ValueChanged(object sender, EventArgs e)
        {
            UpdatePercentageValue();
        }

        /// <summary>
        /// Any result other than OK returns false and leaves gain as passed in; the dialog is
        /// disposed on both paths.
        /// </summary>
        public static bool ShowChangeVolumeFile(Form ownerform, ref int gain)
        {
            using (ChangeVolumeForm dlg = new ChangeVolumeForm())
            {
                dlg.Gain = gain;
                if (dlg.ShowDialog(ownerform) == DialogResult.OK)
                {
                    gain = dlg.Gain;
                    return true;
                }
                else
                    return false;
            }
        }

        private void trackbarchange_Scroll(object sender, EventArgs e)
        {
            UpdatePercentageValue();
        }

        /// <summary>
        /// The label is built from a resource format string filled with the raw bar value, so a bar
        /// at 25 formats the number 25 into that string.
        /// </summary>
        private void UpdatePercentageValue()
        {
            labelValue.Text = string.Format(Properties.XTrackbarPercentage, trackbarchange.Value);
        }
    }
}
