/*
 * Builds a project's list of publish targets and the controls for several of them.
 * ExPublishTargetsFactory creates a tracking orchestrator for each project and wraps it, together
 * with the out-of-credits gate, in a PublishGateCoordinator. It hands that coordinator to
 * exPublishTargets and calls Initialize before returning the instance. exPublishTargets registers
 * targets according to the service toggles, and its tracking hooks pass the before-publish and
 * after-publish calls straight to the coordinator. The target controls set their layout, require
 * the primary language, and build their property panels as exPublishProperties.
 */
using Zaldaren.Design;
using Zaldaren.Design.Localization;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Tracking;
using Zaldaren.Design.Publish.ThreeSixty.ViewModel;
using Zaldaren.Model;
using Zaldaren.Windows.Forms.Publishing;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Player;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Properties;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.VisualStudio.Threading;
using Serilog;

namespace ElbeLia.Publish {
    using Resources = Zaldaren.Windows.Forms.Properties.Resources;

    public sealed class exPublishTargets : PublishTargets, IPublishTrackingHooks {
        private readonly IServiceToggles serviceToggles;
        /// <summary>
        /// The coordinator is created per project by the factory and is the only object the
        /// tracking hooks call into.
        /// </summary>
        private readonly PublishGateCoordinator publishGate;

        /// <summary>
        /// The same project object fills all three base constructor parameters, so it must
        /// implement every interface those parameters expect.
        /// </summary>
        public exPublishTargets(IProject project, IServiceToggles serviceToggles, PublishGateCoordinator publishGate)
            : base(project, project, project) {
            this.serviceToggles = serviceToggles;
            this.publishGate = publishGate;
        }

        /// <summary>
        /// This list also names Zaldaren Online and CD, which LoadTargets never adds; keep entries
        /// in step with the resource names passed to AddTarget.
        /// </summary>
        protected override string[] TargetIndexList =>
            new[] {
                Resources.Review360, Resources.Web, Resources.Video, Resources.ZaldarenOnline,
                Resources.LMSLRS, Resources.CD, Resources.Word, Resources.ShareWithReachThreeSixty
            };

        /// <summary>
        /// Each AddTarget call pairs an icon resource name, a display resource, a label, a view
        /// control type and a context type. Web, Video, Word and LMS/LRS are added on every call.
        /// Review 360 is added first and Reach 360 last, and only when their toggles are on.
        /// </summary>
        protected override void LoadTargets() {

            // The toggles are read each time this method runs, not captured at construction.
            if (serviceToggles.IsPublishToReviewEnabled)
                AddTarget("LandaraDark18x18.png", Resources.Review360, "Zaldaren 360", typeof(exThreeSixtyTarget), typeof(ReviewTargetContext));

            AddTarget("TabWebIcon.png", Resources.Web, "Web", typeof(exWebTarget), typeof(TargetContext));
            AddTarget("TabVideoIcon.png", Resources.Video, "Video", typeof(exVideoTarget), typeof(exVideoTargetContext));
            AddTarget("TabWordIcon.png", Resources.Word, "Word", typeof(exWordTarget), typeof(exOpenXmlWordTargetContext));
            AddTarget("TabLMSIcon.png", Resources.LMSLRS, "LMS / LRS", typeof(exLmsLrsTarget), typeof(LmsLrsTargetContext));

            if (serviceToggles.IsReachEnabled)
                AddTarget("TabReach360Icon.png", Resources.ShareWithReachThreeSixty, "Reach 360", typeof(exReachThreeSixtyTarget), typeof(Zaldaren.Design.Publish.ReachThreeSixty.TargetContext));
        }

        /// <summary>
        /// This is an explicit interface implementation, so it is reachable only through
        /// IPublishTrackingHooks. The coordinator's task is returned without awaiting, so its
        /// result and any exception reach the caller through that task.
        /// </summary>
        Task<PublishGateDecision> IPublishTrackingHooks.BeforePublishAsync(IPublishTarget target, Guid publishInstanceId) =>
            publishGate.BeforePublishAsync(target, publishInstanceId);

        Task IPublishTrackingHooks.AfterPublishAsync(PublishOutcome outcome) =>
            publishGate.AfterPublishAsync(outcome);
    }

    /// <summary>
    /// One factory holds the shared services and can serve many projects, because Create builds a
    /// fresh orchestrator and gate for each call.
    /// </summary>
    public sealed class ExPublishTargetsFactory {
        private readonly IServiceToggles serviceToggles;
        private readonly Zaldaren.Configuration.IIdentification identification;
        private readonly Zaldaren.Configuration.IProductInformationBase productInformation;
        private readonly Zaldaren.ThreeSixty.Model.IPublishTrackingClient publishTrackingClient;
        private readonly Zaldaren.Model.IErrorReporter errorReporter;
        private readonly ILogger logger;
        private readonly IOutOfCreditsPublishGate outOfCreditsPublishGate;
        private readonly IBackfillSourceContentUploader backfillSourceContentUploader;
        private readonly JoinableTaskFactory joinableTaskFactory;

        public ExPublishTargetsFactory(
            IServiceToggles serviceToggles,
            Zaldaren.Configuration.IIdentification identification,
            Zaldaren.Configuration.IProductInformationBase productInformation,
            Zaldaren.ThreeSixty.Model.IPublishTrackingClient publishTrackingClient,
            Zaldaren.Model.IErrorReporter errorReporter,
            ILogger logger,
            IOutOfCreditsPublishGate outOfCreditsPublishGate,
            IBackfillSourceContentUploader backfillSourceContentUploader,
            JoinableTaskFactory joinableTaskFactory
        ) {
            this.serviceToggles = serviceToggles;
            this.identification = identification;
            this.productInformation = productInformation;
            this.publishTrackingClient = publishTrackingClient;
            this.errorReporter = errorReporter;
            this.logger = logger;
            this.outOfCreditsPublishGate = outOfCreditsPublishGate;
            this.backfillSourceContentUploader = backfillSourceContentUploader;
            this.joinableTaskFactory = joinableTaskFactory;
        }

        public exPublishTargets Create(IProject project) {
            // ForContext tags this logger's events with the orchestrator type, so its log entries
            // can be told apart from others.
            var orchestrator = new PublishTrackingOrchestrator(
                publishTrackingClient,
                identification,
                productInformation,
                errorReporter,
                logger.ForContext<PublishTrackingOrchestrator>(),
                backfillSourceContentUploader);
            // The order is required: the gate needs the orchestrator, and the targets need the
            // gate.
            var publishGate = new PublishGateCoordinator(project, orchestrator, outOfCreditsPublishGate, joinableTaskFactory);
            var targets = new exPublishTargets(project, serviceToggles, publishGate);
            // Initialize runs on the fully constructed object, after serviceToggles and
            // publishGate are set.
            targets.Initialize();
            return targets;
        }
    }

    public class exReachThreeSixtyTarget : Zaldaren.Design.Publish.ReachThreeSixty.Target {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Initializes a new instance of the <see cref="exReachThreeSixtyTarget"/> class.
        /// </summary>
        public exReachThreeSixtyTarget()
            : base() {
            InitializeComponent();
        }

        public exReachThreeSixtyTarget(IPublishTarget target)
            : base(target) {
            InitializeComponent();
            // Only this constructor hides the location label; the parameterless one leaves it
            // visible.
            labelLocation.Hide();
        }

        public override void ShowReportingUI() {

            // Target must be a Reach 360 TargetContext that is also an LmsLrsTargetContext;
            // otherwise LmsData cannot be read.
            var lmsData = ((Zaldaren.Design.Publish.LmsLrsTargetContext)(this.Target as Zaldaren.Design.Publish.ReachThreeSixty.TargetContext)).LmsData;
            // The XML is captured before the dialog so that edits can be detected afterwards by
            // plain string comparison.
            var xml = lmsData.ToXml();

            // Nothing changes when the dialog returns false.
            if (this.ShowReportingDialog(lmsData)) {
                // Accepting the dialog without edits produces identical XML, so the project is not
                // marked dirty. For example, reopening the dialog and pressing OK leaves the dirty
                // state as it was.
                if (xml != lmsData.ToXml()) {
                    this.MakeDirty();
                }
                // The properties panel is reloaded after any accepted dialog, even when the XML is
                // unchanged.
                if (this.Properties != null) {
                    this.Properties.Reload();
                }
            }
        }
        public override bool MustPublishPrimaryLanguage {
            get {
                return true;
            }
        }
        /// <summary>
        /// Both 360 targets build their properties panel with the same exPublishProperties
        /// arguments.
        /// </summary>
        protected override PublishPropertiesBase CreatePropertiesInstance(IPublishTarget target) {
            return new exPublishProperties(target, true);
        }

        /// <summary>
        /// Base validation runs first, and this check can then cancel the event on its own.
        /// </summary>
        protected override void OnValidating(CancelEventArgs e) {

            base.OnValidating(e);

            // The check reads StoryFile.CurrentProject, not a project held by this control. With
            // no tracking option selected, the user sees a warning and the validation is
            // cancelled.
            if (!ProjectTrackingModeDetector.AreAnyTrackingOptionsSelected(StoryFile.CurrentProject)) {
                MessageBoxEx.ShowWarning(this.ParentForm, Zaldaren.Design.Properties.Resources.SelectAtLeastOneTrackingOption);
                e.Cancel = true;
            }
        }

        private bool ShowReportingDialog(Zaldaren.Design.Publish.ILmsData lmsdata) {
            // Only the Tracking and Bookmarking tabs are passed, and Tracking is also given as the
            // second argument.
            var options = new ReportingOptions(new[] { ReportingOptions.Tab.Tracking, ReportingOptions.Tab.Bookmarking }, ReportingOptions.Tab.Tracking);
            // The dialog's return value decides whether ShowReportingUI compares XML and reloads
            // the properties.
            return ReportingTrackingDialog.Show(StoryFile.CurrentProject.QuizManager, lmsdata, options);
        }
        /// <summary>
        /// Languages are published as separate packages for this target.
        /// </summary>
        public override bool SupportsCombiningLanguagesIntoSinglePackage {
            get {
                return false;
            }
        }

        /// <summary>
        /// Only the container built in InitializeComponent is disposed here; everything else is
        /// left to the base class.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// This control scales by font, while exThreeSixtyTarget turns automatic scaling off.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

    }

    public class exThreeSixtyTarget : Zaldaren.Design.Publish.ThreeSixty.View.Target {
        private System.ComponentModel.IContainer components;

        public override bool MustPublishPrimaryLanguage {
            get {
                return true;
            }

        }

        public exThreeSixtyTarget(IPublishTarget target)
            : base(target) {
            InitializeComponent();
            // The mobile UI is updated after InitializeComponent has placed labelMobile and the
            // other controls.
            this.UpdateMobileUI();
            // The location label's text comes from this program's own resources rather than the
            // base class's text.
            this.labelLocation.Text = ElbeLia.Properties.Resources.PublishReviewTargetTitle;
        }
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.SuspendLayout();
            // 
            // components
            // 
            this.components = new System.ComponentModel.Container();
            // 
            // labelMobile
            // 
            this.labelMobile.AccessibleName = "labelMobile";
            this.labelMobile.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.Header;
            this.labelMobile.Location = new System.Drawing.Point(28, 213);
            this.labelMobile.Size = new System.Drawing.Size(271, 19);
            // 
            // linkLabelLearnMore
            // 
            this.linkLabelLearnMore.AccessibleName = "linkLabelLearnMore";
            this.linkLabelLearnMore.Location = new System.Drawing.Point(30, 322);
            this.labelProperties.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.Header;
            this.labelProperties.Location = new System.Drawing.Point(28, 357);
            this.labelProperties.Size = new System.Drawing.Size(72, 19);
            this.panelProperties.Location = new System.Drawing.Point(27, 382);
            this.panelProperties.Size = new System.Drawing.Size(534, 150);
            this.progressBar.Location = new System.Drawing.Point(28, 355);
            this.labelProgress.Location = new System.Drawing.Point(28, 383);
            // 
            // exThreeSixtyTarget
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "exThreeSixtyTarget";
            this.Size = new System.Drawing.Size(534, 700);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        /// <summary>
        /// The properties panel is created through this override, in the same way as for the Reach
        /// 360 target.
        /// </summary>
        protected override PublishPropertiesBase CreatePropertiesInstance(IPublishTarget target) {
            return new exPublishProperties(target, true);
        }
    }

    /// <summary>
    /// Its layout resources, including those for linkLabelPublish, come from this class's own
    /// resource set through ComponentResourceManager.
    /// </summary>
    internal sealed class exVideoPublishProperties : exPublishProperties {
        private System.ComponentModel.IContainer components;

        public exVideoPublishProperties(IPublishTarget target, bool showLMS)
            : base(target, showLMS) {
            // The base constructor runs before InitializeComponent, so the inherited controls
            // exist when their resources are applied.
            InitializeComponent();
        }
        public exVideoPublishProperties()
            : base() {
            InitializeComponent();
        }
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(exVideoPublishProperties));
            this.SuspendLayout();
            // 
            // linkLabelPublish
            // 
            resources.ApplyResources(this.linkLabelPublish, "linkLabelPublish");
            // 
            // exVideoPublishProperties
            // 
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

        }

        #endregion
    }
}
