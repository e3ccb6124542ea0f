using ElbeLia.Properties;

namespace ElbeLia.Publish
{
    using System.ComponentModel;
    using System.Windows.Forms;
    using Zaldaren.Design.Publish;
    using Zaldaren.Windows.Forms;
    using Zaldaren.Windows.Forms.Publishing;

    /// <summary>
    /// Publishing control for Lms/Lrs tab
    /// </summary>
    public partial class exLmsLrsTarget : LmsLrsTarget
    {
        /// <summary>
        /// Initializes a new instance of the exLmsLrsTarget class
        /// </summary>
        public exLmsLrsTarget()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Track on the lms/ lrs tab.
        /// </summary>
        /// <param name="target"></param>
        public exLmsLrsTarget(IPublishTarget target) : base(target)
        {
            this.InitializeComponent();

            this.labelLocation.Text = ElbeLia.Properties.Resources.PublishLMSLRSTargetTitle;
        }

        /// <summary>
        /// Displays the Reporting Dialog
        /// </summary>
        public override void ShowReportingUI()
        {
            LmsLrsData lmsData = (this.Target as LmsLrsTargetContext).LmsData;

            // The settings are serialized before the dialog opens so that a later text comparison
            // can tell whether anything actually changed.
            string previousSettings = lmsData.ToXml();

            if (this.ShowReportingDialog(lmsData))
            {
                this.UpdateUIFromData(lmsData);

                // Comparing the serialized form means a dialog confirmed without edits leaves the
                // tab clean.
                if (previousSettings != lmsData.ToXml())
                {
                    // only dirty if we changed things.
                    this.MakeDirty();
                }

                // Properties may not have been created yet, so the reload only runs when an
                // instance exists.
                if (this.Properties != null)
                {
                    this.Properties.Reload();
                }
            }
        }

        protected override void UpdateUIFromData(ILmsData lmsData)
        {
            // Lms is set before the base update runs, so the base sees the current value.
            this.Lms = lmsData.Lms;

            base.UpdateUIFromData(lmsData);
        }

        /// <summary>
        /// Creates a new properties instance for this tab
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        protected override PublishPropertiesBase CreatePropertiesInstance(IPublishTarget target)
        {
            // The second argument passed to the properties instance is always true for this tab.
            return new exPublishProperties(target, true);
        }

        /// <summary>
        /// Ensures that you cannot say to report to Lms and report to Lrs... both as false.
        /// Also - you cannot create publish jobs with zero tracking options checked.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnValidating(CancelEventArgs e)
        {
            base.OnValidating(e);

            LmsLrsData lmsData = (this.Target as LmsLrsTargetContext).LmsData;

            // Reporting to neither target is refused; the warning is shown and validation is
            // cancelled so focus stays on this tab.
            if (!lmsData.ReportToLms && !lmsData.LrsData.ReportToLrs)
            {
                MessageBoxEx.ShowWarning(this.ParentForm, Zaldaren.Design.Properties.Resources.SelectAtLeastOneReportingOption);
                e.Cancel = true;
                // Returning here keeps the user from seeing both warnings at once.
                return;
            }

            // Tracking options are read from the current project rather than from the tab's target
            // data.
            if (!ProjectTrackingModeDetector.AreAnyTrackingOptionsSelected(StoryFile.CurrentProject))
            {
                MessageBoxEx.ShowWarning(this.ParentForm, Zaldaren.Design.Properties.Resources.SelectAtLeastOneTrackingOption);
                e.Cancel = true;
            }
        }

        private bool ShowReportingDialog(ILmsData lmsdata)
        {
            return ReportingTrackingDialog.Show(StoryFile.CurrentProject.QuizManager, lmsdata, new ReportingOptions(true, ReportingOptions.Tab.Simple));
        }
    }
}
