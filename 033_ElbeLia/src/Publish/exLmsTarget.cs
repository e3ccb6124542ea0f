/*
 * An LMS publish-target panel. It supplies exPublishProperties and opens the reporting dialog to
 * edit the target's LMS data. After that dialog, it marks the target dirty only when the data's
 * XML differs from a snapshot taken before the dialog opened, then reloads the properties.
 * Validation blocks leaving the panel until the current project has at least one tracking option
 * selected.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Zaldaren.Resources;
using Zaldaren.Design.Publish;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Publishing;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Design.Properties;

namespace ElbeLia.Publish
{
	public class exLmsTarget : LmsTarget
	{
		private IContainer components;

		/// <summary>
		/// CTOR
		/// </summary>
		public exLmsTarget() : base()
		{
			InitializeComponent();
		}

		/// <summary>
		/// CTOR
		/// </summary>
		/// <param name="target"></param>
		public exLmsTarget(IPublishTarget target) : base(target)
		{
			InitializeComponent();
		}

		protected override PublishPropertiesBase CreatePropertiesInstance(IPublishTarget target)
		{
			return new exPublishProperties(target, true);
		}

		/// <summary>
		/// Show reporting UI
		/// </summary>
		public override void ShowReportingUI()
		{
			var lmsData = (Target as LmsTargetContext).LmsData;
			// The XML snapshot is taken before the dialog opens, so edits are detected by plain
			// string comparison.
			var lmsDataXml = lmsData.ToXml();
			if (ShowReportingDialog(lmsData))
			{
				// Lms is copied whenever the dialog reports success, even when nothing changed.
				Lms = lmsData.Lms;

				// For example, confirming the dialog without any edits gives identical XML, so the
				// target stays clean.
				if (lmsDataXml != lmsData.ToXml())
				{
					MakeDirty(); // set the publish target dirty so the member vars are saved ...
				}

				if (Properties != null)
				{
					// The properties are reloaded so they reflect the edited LMS data.
					Properties.Reload();
				}
			}
		}

		/// <summary>
		/// Shows the dialog
		/// </summary>
		/// <param name="lmsdata"></param>
		/// <returns></returns>
		private bool ShowReportingDialog(ILmsData lmsdata)
		{
			// The reporting dialog opens in Storyline-only mode with the Completions tab active.
			var options = new ReportingOptions(isStorylineOnly: true, initialActiveTab: ReportingOptions.Tab.Completions);
			return ReportingTrackingDialog.Show(StoryFile.CurrentProject.QuizManager, lmsdata, options);
		}

		#region Dispose

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Owned components are disposed only on explicit disposal. The base is disposed in
			// both cases.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Validation

		/// <summary>
		/// Makes sure that a tracking option is chosen
		/// </summary>
		protected override void OnValidating(CancelEventArgs e)
		{
			base.OnValidating(e);

			if (!ProjectTrackingModeDetector.AreAnyTrackingOptionsSelected(StoryFile.CurrentProject))
			{
				MessageBoxEx.ShowWarning(ParentForm,
					Zaldaren.Design.Properties.Resources.SelectAtLeastOneTrackingOption,
					MessageBoxButtons.OK);
				// Setting Cancel after the warning fails validation, so the panel cannot be left
				// until a tracking option is chosen.
				e.Cancel = true;
			}
		}

		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(exLmsTarget));
			this.SuspendLayout();
			resources.ApplyResources(this.labelOptions, "labelOptions");
			resources.ApplyResources(this.comboBoxLMS, "comboBoxLMS");
			resources.ApplyResources(this.buttonReporting, "buttonReporting");
			resources.ApplyResources(this.labelLMS, "labelLMS");
			resources.ApplyResources(this.labelMobile, "labelMobile");
			this.labelMobile.LabelType = MetroLabelType.Secondary;
			resources.ApplyResources(this.linkLabelLearnMore, "linkLabelLearnMore");
			resources.ApplyResources(this.buttonMetadata, "buttonMetadata");
			resources.ApplyResources(this.labelDescription, "labelDescription");
			resources.ApplyResources(this.textBoxDescription, "textBoxDescription");
			resources.ApplyResources(this.labelLocation, "labelLocation");
			resources.ApplyResources(this.labelProperties, "labelProperties");
			this.labelProperties.LabelType = MetroLabelType.Secondary;
			resources.ApplyResources(this.labelFolder, "labelFolder");
			resources.ApplyResources(this.textBoxFolder, "textBoxFolder");
			resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
			resources.ApplyResources(this.panelProperties, "panelProperties");
			resources.ApplyResources(this.textBoxTitle, "textBoxTitle");
			resources.ApplyResources(this.labelTitle, "labelTitle");
			resources.ApplyResources(this.progressBar, "progressBar");
			resources.ApplyResources(this.labelProgress, "labelProgress");
			resources.ApplyResources(this, "$this");
			this.Name = "exLmsTarget";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
