using System;
using System.ComponentModel;
using System.Windows.Forms;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Resources;
using Zaldaren.Video.Properties;

namespace Zaldaren.Video.Design.Dialogs
{
    using ContentId = InProductContentId;

    public sealed class VideoChangeVolumeForm : BaseDialogForm
    {
        private MetroTrackBar trackbarchange;
        private MetroLabel    labelNeg;
        private MetroLabel    labelNone;
        private MetroLabel    labelPos;
        private MetroLabel    labelChange;
        private MetroLabel    labelValue;
        private MetroLinkLabel linkLabelExVolumeOnlyInPublished;
        private readonly Container components;

        protected override InProductContentId? InProductContentId => ContentId.VideoAudioVolumeDialog;

        public VideoChangeVolumeForm()
        {
            InitializeComponent();
            ShowHelpLink = true;
            trackbarchange.Scroll += trackbarchange_Scroll;
            linkLabelExVolumeOnlyInPublished.Click += linkLabelExVolumeOnlyInPublished_Click;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Inserted code

        public int Gain
        {
            get => trackbarchange.Value;

            set
            {
                if (value > trackbarchange.Maximum || value < trackbarchange.Minimum)
                {
                    return;
                }
                trackbarchange.Value = value;
                labelValue.Text = String.Format(Properties.Resources.TrackBarValuePercentage, trackbarchange.Value);
            }
        }

        #endregion Inserted code

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(VideoChangeVolumeForm));
            trackbarchange = new MetroTrackBar();
            labelNeg = new MetroLabel();
            labelNone = new MetroLabel();
            labelPos = new MetroLabel();
            labelChange = new MetroLabel();
            labelValue = new MetroLabel();
            this.linkLabelExVolumeOnlyInPublished = new MetroLinkLabel();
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
            // trackbarchange
            //
            this.trackbarchange.LargeChange = 10;
            resources.ApplyResources(this.trackbarchange, "trackbarchange");
            this.trackbarchange.Maximum = 300;
            this.trackbarchange.Minimum = -100;
            this.trackbarchange.Name = "trackbarchange";
            this.trackbarchange.SmallChange = 5;
            this.trackbarchange.TickFrequency = 10;
            //
            // labelNeg
            //
            resources.ApplyResources(this.labelNeg, "labelNeg");
            this.labelNeg.Name = "labelNeg";
            //
            // labelNone
            //
            resources.ApplyResources(this.labelNone, "labelNone");
            this.labelNone.Name = "labelNone";
            //
            // labelPos
            //
            resources.ApplyResources(this.labelPos, "labelPos");
            this.labelPos.Name = "labelPos";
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
            // linkLabelExVolumeOnlyInPublished
            //
            resources.ApplyResources(this.linkLabelExVolumeOnlyInPublished, "linkLabelExVolumeOnlyInPublished");
            this.linkLabelExVolumeOnlyInPublished.Name = "linkLabelExVolumeOnlyInPublished";
            this.linkLabelExVolumeOnlyInPublished.TabStop = true;
            //
            // VideoChangeVolumeForm
            //
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.trackbarchange);
            this.Controls.Add(this.linkLabelExVolumeOnlyInPublished);
            this.Controls.Add(this.labelValue);
            this.Controls.Add(this.labelChange);
            this.Controls.Add(this.labelPos);
            this.Controls.Add(this.labelNeg);
            this.Controls.Add(this.labelNone);
            this.Name = "VideoChangeVolumeForm";
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.Controls.SetChildIndex(this.labelNone, 0);
            this.Controls.SetChildIndex(this.labelNeg, 0);
            this.Controls.SetChildIndex(this.labelPos, 0);
            this.Controls.SetChildIndex(this.labelChange, 0);
            this.Controls.SetChildIndex(this.labelValue, 0);
            this.Controls.SetChildIndex(this.linkLabelExVolumeOnlyInPublished, 0);
            this.Controls.SetChildIndex(this.trackbarchange, 0);
            this.bottomPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.trackbarchange)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Windows Form Designer generated code

        #region Inserted code

        public static bool ShowChangeVolumeFile(Form ownerform, ref int gain)
        {
            using (VideoChangeVolumeForm form = new VideoChangeVolumeForm())
            {
                form.Gain = gain;
                form.StartPosition = FormStartPosition.CenterParent;
                if (form.ShowDialog(ownerform) == DialogResult.OK)
                {
                    gain = form.Gain;
                    return true;
                }
            }

            return false;
        }
        #endregion Inserted code

        private void trackbarchange_Scroll(object sender, EventArgs e)
        {
            labelValue.Text = String.Format(Properties.Resources.TrackBarValuePercentage, trackbarchange.Value);
        }

        private void linkLabelExVolumeOnlyInPublished_Click(object sender, EventArgs e)
        {
            Zaldaren.Instances.InProductContent.OpenHelpLink(InProductContentId);
        }
    }
}
