/*
 * A web publish settings panel that reuses the base web target, moves several inherited controls
 * into a taller 616 x 700 layout and supplies its own properties panel. When the AI tutor feature
 * is available, the constructor that takes a target adds controls below the properties panel. Two
 * text boxes set session overrides for the AI tutor bundle and mint URLs. A Test button requests a
 * learner course API key for the open project and shows the outcome in a label.
 */
using System;
using System.Windows.Forms;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Publishing;
using Zaldaren.Design.Publish;
using Zaldaren.Resources;
using ElbeLia.Properties;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.ThreeSixty.Model;
using Autofac;
using Microsoft.VisualStudio.Threading;
using Zaldaren;

namespace ElbeLia.Publish
{
    public class exWebTarget : WebTarget
    {
        /// <summary>
        /// Designer container; Dispose releases it only when it was created.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The parameterless constructor only lays out controls; it skips the mobile UI update and
        /// the AI tutor controls.
        /// </summary>
        public exWebTarget()
        {
            InitializeComponent();
        }

        public exWebTarget(IPublishTarget target)
            : base(target)
        {
            InitializeComponent();
            UpdateMobileUI();

            // The AI tutor controls start at y 570, just below the properties panel, which ends at
            // 367 + 200 = 567.
            if (Features.AiTutor.IsAvailable())
                this.InitializeAiTutorSpikeControls();
        }

        /// <summary>
        /// Supplies exPublishProperties as the properties panel for this target.
        /// </summary>
        protected override PublishPropertiesBase CreatePropertiesInstance(IPublishTarget target) =>
            new exPublishProperties(target, false);

        private TextBox textBoxAiTutorBundleUrl;
        private TextBox textBoxAiTutorMintUrl;
        private Button buttonAiTutorMintTest;
        private Label labelAiTutorMintResult;

        // Spike UI: two text boxes that override the bundle and mint URLs in-process for the
        // session, plus a "Test" button that mints a learner course API key for the current
        // project and reports the result.
        private void InitializeAiTutorSpikeControls()
        {
            var labelBundle = new Label
            {
                AutoSize = false,
                Location = new System.Drawing.Point(28, 570),
                Size = new System.Drawing.Size(560, 18),
                Text = "AI Tutor bundle URL (spike) - full tgz URL, blank = the one the mint response sends",
            };

            this.textBoxAiTutorBundleUrl = new TextBox
            {
                Location = new System.Drawing.Point(28, 588),
                Size = new System.Drawing.Size(440, 23),
                Text = AiTutorIntegrations.BundleUrlOverride ?? string.Empty,
            };
            // Each keystroke writes the trimmed text into the shared override, so it takes effect
            // at once; an empty box stores an empty string rather than null.
            this.textBoxAiTutorBundleUrl.TextChanged += (_, _) => AiTutorIntegrations.BundleUrlOverride = this.textBoxAiTutorBundleUrl.Text.Trim();

            var labelMint = new Label
            {
                AutoSize = false,
                Location = new System.Drawing.Point(28, 615),
                Size = new System.Drawing.Size(560, 18),
                Text = "AI Tutor mint URL (spike) - blank = gateway default",
            };

            this.textBoxAiTutorMintUrl = new TextBox
            {
                Location = new System.Drawing.Point(28, 633),
                Size = new System.Drawing.Size(440, 23),
                Text = AiTutorIntegrations.MintEndpointOverride ?? string.Empty,
            };
            // The same live write-through, for the mint endpoint override.
            this.textBoxAiTutorMintUrl.TextChanged += (_, _) => AiTutorIntegrations.MintEndpointOverride = this.textBoxAiTutorMintUrl.Text.Trim();

            this.buttonAiTutorMintTest = new Button
            {
                Location = new System.Drawing.Point(476, 631),
                Size = new System.Drawing.Size(70, 26),
                Text = "Test",
            };
            this.buttonAiTutorMintTest.Click += this.OnAiTutorMintTestClick;

            this.labelAiTutorMintResult = new Label
            {
                AutoSize = false,
                Location = new System.Drawing.Point(28, 660),
                Size = new System.Drawing.Size(560, 40),
                Text = string.Empty,
            };

            this.Controls.Add(labelBundle);
            this.Controls.Add(this.textBoxAiTutorBundleUrl);
            this.Controls.Add(labelMint);
            this.Controls.Add(this.textBoxAiTutorMintUrl);
            this.Controls.Add(this.buttonAiTutorMintTest);
            this.Controls.Add(this.labelAiTutorMintResult);
        }

        private void OnAiTutorMintTestClick(object sender, EventArgs e)
        {
            // Services are resolved from the global container at click time, not in the
            // constructor.
            var identification = ContainerFactoryBase.Container.Resolve<IIdentification>();
            var aiConnect = ContainerFactoryBase.Container.Resolve<IAiConnect>();
            var joinableTaskFactory = ContainerFactoryBase.Container.Resolve<JoinableTaskFactory>();

            // The open project and its course id make up the learner course API key id.
            var project = (Project)ProjectFile.Current?.Project;
            var courseId = project?.CourseIds.Id;
            // Requires an open project with a course id and a signed-in subscription; otherwise
            // the label explains and no request is sent.
            if (project == null || string.IsNullOrEmpty(courseId) || string.IsNullOrEmpty(identification.SubscriptionId))
            {
                this.labelAiTutorMintResult.Text = "No open project or not signed in.";
                return;
            }

            var projectId = AiTutorIntegrations.KeyId(project.Guid, courseId);
            // The button stays disabled until the request finishes, which prevents a second
            // request while one is pending.
            this.buttonAiTutorMintTest.Enabled = false;
            this.labelAiTutorMintResult.Text = $"POST .../{projectId}/api-keys ...";

            // Started without awaiting; Forget discards the task, and the try/catch inside keeps
            // any error in the label instead of letting it escape.
            joinableTaskFactory.RunAsync(async () =>
            {
                try
                {
                    // ConfigureAwait(true) resumes on the captured context, so the label and
                    // button are updated from there.
                    var key = await aiConnect.MintLearnerCourseApiKeyAsync(projectId, AssemblyEx.GetEntryAssemblyVersion().ToString(), System.Threading.CancellationToken.None).ConfigureAwait(true);
                    // Only the first eight characters of the key are shown, or the whole key when
                    // it is shorter; a missing bundle URL is stated in the text.
                    this.labelAiTutorMintResult.Text = key?.Key != null
                        ? $"OK  key {key.Key[..Math.Min(8, key.Key.Length)]}...  enabled={key.Enabled}  id={projectId}\n" +
                          $"bundle {AiTutorIntegrations.BundleUrl(key) ?? "none - the service sent no bundleUrl"}"
                        : "Response had no key.";
                }
                catch (Exception ex)
                {
                    // Any failure is reported by exception type and message.
                    this.labelAiTutorMintResult.Text = "FAILED  " + ex.GetType().Name + ": " + ex.Message;
                }
                finally
                {
                    this.buttonAiTutorMintTest.Enabled = true;
                }
            }).Forget();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Repositions inherited controls and resizes the panel; each SetChildIndex(..., 0) moves a
        /// control to the front of the z-order, so linkLabelLearnMore, set last, ends up frontmost.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // labelMobile
            // 
            this.labelMobile.Location = new System.Drawing.Point(28, 198);
            // 
            // linkLabelLearnMore
            // 
            this.linkLabelLearnMore.Location = new System.Drawing.Point(30, 307);
            // 
            // labelProperties
            // 
            this.labelProperties.Location = new System.Drawing.Point(28, 342);
            // 
            // panelProperties
            // 
            this.panelProperties.Location = new System.Drawing.Point(27, 367);
            this.panelProperties.Size = new System.Drawing.Size(586, 200);
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(28, 338);
            // 
            // labelProgress
            // 
            this.labelProgress.Location = new System.Drawing.Point(28, 369);
            // 
            // exWebTarget
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "exWebTarget";
            this.Size = new System.Drawing.Size(616, 700);
            this.Controls.SetChildIndex(this.progressBar, 0);
            this.Controls.SetChildIndex(this.labelDescription, 0);
            this.Controls.SetChildIndex(this.textBoxDescription, 0);
            this.Controls.SetChildIndex(this.buttonMetadata, 0);
            this.Controls.SetChildIndex(this.labelLocation, 0);
            this.Controls.SetChildIndex(this.labelProperties, 0);
            this.Controls.SetChildIndex(this.labelFolder, 0);
            this.Controls.SetChildIndex(this.textBoxFolder, 0);
            this.Controls.SetChildIndex(this.buttonBrowse, 0);
            this.Controls.SetChildIndex(this.panelProperties, 0);
            this.Controls.SetChildIndex(this.labelProgress, 0);
            this.Controls.SetChildIndex(this.labelTitle, 0);
            this.Controls.SetChildIndex(this.textBoxTitle, 0);
            this.Controls.SetChildIndex(this.labelMobile, 0);
            this.Controls.SetChildIndex(this.linkLabelLearnMore, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
