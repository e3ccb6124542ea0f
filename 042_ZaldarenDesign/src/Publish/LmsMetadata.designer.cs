using System;

namespace Zaldaren.Design.Publish
{
    partial class LmsMetadata : Zaldaren.Windows.Forms.BaseDialogForm
    {
        private Zaldaren.Windows.Forms.BufferedPanel panelContainer;

        /// <summary>
        /// Reporting UI for <see cref="LmsData.Reporting"/>
        /// </summary>
        protected readonly LmsMetadataControl lmsMetadataControl;
    
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private readonly System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Initializes a new instance of the <see cref="LmsMetadata"/> class.
        /// </summary>
        public LmsMetadata()
        {
            this.InitializeComponent();

            if (Zaldaren.Configuration.IDE.DesignMode == false)
            {
                this.lmsMetadataControl = this.CreateLmsMetadataControl();
                this.lmsMetadataControl.Dock = System.Windows.Forms.DockStyle.None;
                this.panelContainer.Controls.Add(this.lmsMetadataControl);
            }
        }

        protected LmsMetadataControl CreateLmsMetadataControl()
        {
            return new LmsMetadataControl();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LmsMetadata));
            panelContainer = new Zaldaren.Windows.Forms.BufferedPanel();
            bottomPanel.SuspendLayout();
            SuspendLayout();
            // 
            // bottomPanel
            // 
            resources.ApplyResources(bottomPanel, "bottomPanel");
            // 
            // cancelButton
            // 
            resources.ApplyResources(cancelButton, "cancelButton");
            // 
            // okButton
            // 
            resources.ApplyResources(okButton, "okButton");
            // 
            // learnMoreLabel
            // 
            resources.ApplyResources(learnMoreLabel, "learnMoreLabel");
            // 
            // panelContainer
            // 
            resources.ApplyResources(panelContainer, "panelContainer");
            panelContainer.AllowHitTest = true;
            panelContainer.Name = "panelContainer";
            // 
            // LmsMetadata
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(panelContainer);
            this.Name = "LmsMetadata";
            this.Controls.SetChildIndex(bottomPanel, 0);
            this.Controls.SetChildIndex(panelContainer, 0);
            bottomPanel.ResumeLayout(false);
            ResumeLayout(false);
        }

        public static bool Show(ILmsData lmsdata)
        {
            using (LmsMetadata form = new LmsMetadata())
            {
                form.SetState(lmsdata);
                if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    form.GetState(lmsdata);
                    return true;
                }

                return false;
            }
        }

        public void GetState(ILmsData lmsData)
        {
            if (lmsData == null)
            {
                throw new ArgumentNullException(nameof(lmsData));
            }

            this.lmsMetadataControl.GetState(lmsData);
        }

        public void SetState(ILmsData lmsData)
        {
            if (lmsData == null)
            {
                throw new ArgumentNullException(nameof(lmsData));
            }

            this.lmsMetadataControl.SetState(lmsData);
        }

        public LmsType Lms
        {
            get { return lmsMetadataControl.Lms; }
            set { lmsMetadataControl.Lms = value; }
        }

        public ScormEdition ScormEdition
        {
            get { return lmsMetadataControl.ScormEdition; }
            set { lmsMetadataControl.ScormEdition = value; }
        }

        public LmsReporting Reporting
        {
            get { return this.lmsMetadataControl.Reporting; }
            set { this.lmsMetadataControl.Reporting = value; }
        }

        protected virtual void OnLmsTypeChanged()
        {
            var lms = this.Lms;
        }
        #endregion
    }
}
