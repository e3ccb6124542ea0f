/*
 * Publish-target panel for LMS output that extends SwfTarget with an output options panel holding
 * an LMS type combo box and a reporting button. The combo and the reporting dialog both write the
 * chosen LmsType into the LmsTargetContext's LmsData, and UpdateParts turns that type into player
 * part flags. Edits mark the project dirty through MakeDirty, except while SetState is restoring
 * values, which the updating flag suppresses. SetState and the handlers expect Target to be an
 * LmsTargetContext whose LmsData has already been populated.
 */
using Zaldaren.Player;
using System.ComponentModel;
using Zaldaren.Configuration;
using Zaldaren.Doubles.Xml;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Publishing;
using System;

namespace Zaldaren.Design.Publish
{
    public class LmsTarget : SwfTarget
    {

        private readonly IContainer components = null;
        protected PanelEx panelOutputOptions;
        protected Windows.Forms.Metro.MetroButton buttonReporting;
        protected Windows.Forms.Metro.MetroComboBox comboBoxLMS;
        protected Windows.Forms.Metro.MetroLabel labelLMS;
        protected Windows.Forms.Metro.MetroLabel labelOptions;
        private bool updating;

        protected override int ControlOffset
        {
            get { return 155; }
        }

        protected LmsTarget()
        {
            InitializeComponent();
        }

        protected LmsTarget(IPublishTarget target)
            : base(target)
        {
            InitializeComponent();

            this.Name = this.AccessibleName = "LMSTarget";

            // Outside the designer, the combo is filled with the LmsType values and defaults to
            // SCORM 1.2. The properties panel then grows by 25 pixels, and the output options
            // panel moves down by the same amount so the two do not overlap.
            if (!IDE.DesignMode)
            {
                this.comboBoxLMS.LoadEnum(typeof(LmsType));
                this.comboBoxLMS.SelectedEnum = LmsType.Scorm1_2;

                this.panelProperties.Height += 25;
                this.panelOutputOptions.Top += 25;
            }

            // The handlers are attached after the default selection is set, so selecting Scorm1_2
            // above neither writes LmsData nor marks the project dirty.
            this.buttonReporting.Click += buttonReporting_Click;
            this.comboBoxLMS.SelectedIndexChanged += comboBoxLMS_SelectedIndexChanged;
            this.UpdateMobileUI();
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
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(LmsTarget));
            this.panelOutputOptions = new Windows.Forms.PanelEx();
            this.buttonReporting = new Windows.Forms.Metro.MetroButton();
            this.comboBoxLMS = new Windows.Forms.Metro.MetroComboBox();
            this.labelLMS = new Windows.Forms.Metro.MetroLabel();
            this.labelOptions = new Windows.Forms.Metro.MetroLabel();
            this.panelOutputOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelMobile
            // 
            resources.ApplyResources(this.labelMobile, "labelMobile");
            // 
            // linkLabelLearnMore
            // 
            resources.ApplyResources(this.linkLabelLearnMore, "linkLabelLearnMore");
            // 
            // buttonMetadata
            // 
            resources.ApplyResources(this.buttonMetadata, "buttonMetadata");
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            // 
            // textBoxDescription
            // 
            resources.ApplyResources(this.textBoxDescription, "textBoxDescription");
            // 
            // labelLocation
            // 
            resources.ApplyResources(this.labelLocation, "labelLocation");
            // 
            // labelProperties
            // 
            resources.ApplyResources(this.labelProperties, "labelProperties");
            // 
            // labelFolder
            // 
            resources.ApplyResources(this.labelFolder, "labelFolder");
            // 
            // textBoxFolder
            // 
            resources.ApplyResources(this.textBoxFolder, "textBoxFolder");
            // 
            // buttonBrowse
            // 
            resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
            // 
            // panelProperties
            // 
            resources.ApplyResources(this.panelProperties, "panelProperties");
            // 
            // textBoxTitle
            // 
            resources.ApplyResources(this.textBoxTitle, "textBoxTitle");
            // 
            // labelTitle
            // 
            resources.ApplyResources(this.labelTitle, "labelTitle");
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            // 
            // labelProgress
            // 
            resources.ApplyResources(this.labelProgress, "labelProgress");
            // 
            // panelOutputOptions
            // 
            resources.ApplyResources(this.panelOutputOptions, "panelOutputOptions");
            this.panelOutputOptions.Controls.Add(this.buttonReporting);
            this.panelOutputOptions.Controls.Add(this.comboBoxLMS);
            this.panelOutputOptions.Controls.Add(this.labelLMS);
            this.panelOutputOptions.Controls.Add(this.labelOptions);
            this.panelOutputOptions.Name = "panelOutputOptions";
            // 
            // buttonReporting
            // 
            resources.ApplyResources(this.buttonReporting, "buttonReporting");
            this.buttonReporting.Name = "buttonReporting";
            // 
            // comboBoxLMS
            // 
            resources.ApplyResources(this.comboBoxLMS, "comboBoxLMS");
            this.comboBoxLMS.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLMS.Name = "comboBoxLMS";
            // 
            // labelLMS
            // 
            resources.ApplyResources(this.labelLMS, "labelLMS");
            this.labelLMS.Name = "labelLMS";
            // 
            // labelOptions
            // 
            resources.ApplyResources(this.labelOptions, "labelOptions");
            this.labelOptions.LabelType = Windows.Forms.Metro.MetroLabelType.Normal;
            this.labelOptions.Name = "labelOptions";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panelOutputOptions);
            this.Name = "LmsTarget";
            this.Load += new System.EventHandler(this.LmsTarget_Load);
            this.Controls.SetChildIndex(this.labelDescription, 0);
            this.Controls.SetChildIndex(this.textBoxDescription, 0);
            this.Controls.SetChildIndex(this.linkLabelLearnMore, 0);
            this.Controls.SetChildIndex(this.buttonMetadata, 0);
            this.Controls.SetChildIndex(this.labelTitle, 0);
            this.Controls.SetChildIndex(this.textBoxTitle, 0);
            this.Controls.SetChildIndex(this.labelMobile, 0);
            this.Controls.SetChildIndex(this.labelProperties, 0);
            this.Controls.SetChildIndex(this.panelProperties, 0);
            this.Controls.SetChildIndex(this.labelLocation, 0);
            this.Controls.SetChildIndex(this.labelFolder, 0);
            this.Controls.SetChildIndex(this.textBoxFolder, 0);
            this.Controls.SetChildIndex(this.buttonBrowse, 0);
            this.Controls.SetChildIndex(this.labelProgress, 0);
            this.Controls.SetChildIndex(this.progressBar, 0);
            this.Controls.SetChildIndex(this.panelOutputOptions, 0);
            this.panelOutputOptions.ResumeLayout(false);
            this.panelOutputOptions.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public override void GetState(IXmlTextWriter writer)
        {
            base.GetState(writer);
        }

        public override void SetState(string state)
        {
            if (state == null)
                throw new ArgumentNullException("state");

            // The flag stays set while Lms is assigned, so the setter's MakeDirty call and the
            // combo's SelectedIndexChanged handler do not mark the project dirty just for
            // restoring saved state.
            updating = true;

            try
            {
                // Copies the type stored in the context into the combo. The finally block clears
                // the flag even if the cast or lookup throws.
                this.Lms = (this.Target as LmsTargetContext).LmsData.Lms;
            }
            finally
            {
                updating = false;
            }

            base.SetState(state);
        }

        public override void UpdateParts()
        {
            base.UpdateParts();

            // When Target is not an LmsTargetContext, only the base work runs.
            var targetContext = this.Target as LmsTargetContext;

            if (targetContext == null)
                return;

            // TinCan adds XApiLaunch and removes LMS. Cmi5 only adds Cmi5 and leaves the other
            // bits as they were. Every other type adds LMS and clears XApiLaunch and Cmi5. For
            // example, switching from TinCan to Scorm2004 restores LMS and strips XApiLaunch.
            switch (targetContext.LmsData.Lms)
            {
                case LmsType.TinCan:
                    targetContext.Parts |= PlayerParts.XApiLaunch;
                    targetContext.Parts &= ~PlayerParts.LMS;
                    break;

                case LmsType.Cmi5:
                    targetContext.Parts |= PlayerParts.Cmi5;
                    break;

                default:
                    targetContext.Parts |= PlayerParts.LMS;
                    targetContext.Parts &= ~(PlayerParts.XApiLaunch | PlayerParts.Cmi5);
                    break;
            }
        }

        private void buttonReporting_Click(object sender, EventArgs e)
        {
            ShowReportingUI();
        }

        public virtual void ShowReportingUI()
        {
            var lmsData = (Target as LmsTargetContext).LmsData;

            // A snapshot of the data as XML is taken before the dialog opens and compared
            // afterwards, so the project is marked dirty only when the dialog actually changed
            // something.
            var xml = lmsData.ToXml();

            if (LmsMetadata.Show(lmsData))
            {
                // Syncs the combo to whatever LMS type the accepted dialog left in lmsData.
                this.Lms = lmsData.Lms;

                if (xml != lmsData.ToXml())
                    MakeDirty();
            }
        }

        private void comboBoxLMS_SelectedIndexChanged(object sender, EventArgs e)
        {
            var lmsData = (Target as LmsTargetContext).LmsData;

            // lmsData stays null until the context's SetState has run; before that, a selection
            // change is ignored.
            if (lmsData != null)
            {
                lmsData.Lms = Lms;

                MakeDirty();

                Properties.Reload();
            }
        }

        private void LmsTarget_Load(object sender, EventArgs e)
        {
        }

        public LmsType Lms
        {
            // An empty selection reads as Scorm1_2.
            get { return (LmsType)(comboBoxLMS.SelectedEnum ?? LmsType.Scorm1_2); }
            set
            {
                // Only a real change updates the combo and marks the project dirty; assigning the
                // current value does nothing.
                if (Lms != value)
                {
                    comboBoxLMS.SelectedEnum = value;

                    MakeDirty();
                }
            }
        }

        protected void MakeDirty()
        {
            // Suppressed while SetState is restoring values.
            if (!this.updating)
                ProjectProvider.Current.MakeDirty(false);
        }

        public override string LegacyAudioCompressionPrefix
        {
            get { return "lms_"; }
        }

        protected override PublishFormat PublishFormatDefault
        {
            get { return PublishConstants.DefaultPublishFormat; }
        }

        protected override bool UseMobilePlayerDefault
        {
            get { return false; }
        }
    }
}
