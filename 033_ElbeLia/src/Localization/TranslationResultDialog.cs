/*
 * Shows a modal summary of a translation run, choosing headline, colour and detail text from the
 * success, failure and optional update counts. Unless no updates were made, it adds a
 * layout-issues link that shows a searching text first. That link is refreshed when the issues
 * task finishes. The two links close the dialog with Yes or No, and Show maps these to the
 * manage-languages or error-list command.
 */
using System;
using System.Media;
using System.Threading.Tasks;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Drawing;
using Zaldaren.Media;
using ElbeLia.Commands;
using ElbeLia.Commands.Localization;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace ElbeLia.Localization
{
	[System.Diagnostics.CodeAnalysis.SuppressMessage ( "Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling" )]
	internal sealed partial class TranslationResultDialog : MetroDialog
	{
		/// <summary>
		/// Private, so Show is the only way to create, fill and display the dialog.
		/// </summary>
		private TranslationResultDialog()
		{
			this.InitializeComponent();
			this.Icon = ZaldarenApplication.Icon;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.ShowHelpLink = false;
			this.okButton.Text = Resources.Close;
			// Escape closes through okButton, so it returns that button's result rather than Yes
			// or No, and neither command runs.
			this.CancelButton = this.okButton;
			this.detailLabel.LinkClicked += this.DetailLabelOnLinkClicked;
		}

		/// <summary>
		/// Plays the asterisk sound before showing. Any result other than Yes or No runs no
		/// command.
		/// </summary>
		public static void Show(System.Windows.Forms.Form parent, string title, int successCount, int failCount, Task<int> issuesCount, int? updateCount = null)
		{
			SystemSounds.Asterisk.Play();
			// The dialog is disposed when this block exits, which is why the issues continuation
			// checks IsDisposed.
			using (var dialog = new TranslationResultDialog())
			{
				dialog.Populate(title, successCount, failCount, issuesCount, updateCount);
				if (dialog.ShowDialog(parent) == System.Windows.Forms.DialogResult.Yes)
				{
					Command.GetCommand<RibbonManageLanguagesCommand>().Execute();
				}
				else if (dialog.DialogResult == System.Windows.Forms.DialogResult.No)
				{
					Command.GetCommand<RibbonErrorListCommand>().Execute();
				}
			}
		}

		private void DetailLabelOnLinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			this.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.Close();
		}

		private void Populate(string projectTitle, int successCount, int failCount, Task<int> issuesCount, int? updateCount)
		{
			// Collaboration localize import
			if (updateCount.HasValue)
			{
				// Partial success.
				if (failCount > 0)
				{
					this.summaryLabel.Text = Resources.TranslationResultPartSuccessSummary;
					this.summaryLabel.ForeColor = ZaldarenColors.WarningText;
					// The inner Format fills the title and update count. The outer Format then
					// fills the appended failure line with failCount. For example, 3 updates and 2
					// failures give the plural detail with 3, a newline, then the failure count
					// with 2.
					new LinkLabelInfo(string.Format(string.Format(updateCount == 1 ? Resources.TranslationResultSingularSuccessDetail : Resources.TranslationResultPluralSuccessDetail, projectTitle, updateCount) + Environment.NewLine + Resources.TranslationResultFailureCount, failCount)).InitializeLink(this.detailLabel);
				}
				// No changes - informational.
				else if (updateCount == 0)
				{
					// Reached when there are no failures and no updates; it returns before the
					// issues label is built, so no continuation is attached.
					this.summaryLabel.Text = Resources.TranslationResultNoChangesSummary;
					this.summaryLabel.ForeColor = ZaldarenColors.WarningText;
					this.detailLabel.Hide();
					return;
				}
				// Success.
				else
				{
					this.summaryLabel.Text = Resources.TranslationResultSuccessSummary;
					new LinkLabelInfo(string.Format(updateCount == 1 ? Resources.TranslationResultSingularUpdateDetail : Resources.TranslationResultPluralUpdateDetail, ProjectProvider.Current.Languages.PrimaryLanguage.CultureInfo.NeutralCulture().DisplayNativeName(), updateCount)).InitializeLink(this.detailLabel);
				}
			}
			else
			{
				// Typical local language add.
				if (failCount == 0)
				{
					this.summaryLabel.Text = Resources.TranslationResultSuccessSummary;
					new LinkLabelInfo(string.Format(successCount == 1 ? Resources.TranslationResultSingularSuccessDetail : Resources.TranslationResultPluralSuccessDetail, projectTitle, successCount)).InitializeLink(this.detailLabel);
				}
				// Only failures.
				else if (successCount == 0)
				{
					this.summaryLabel.Text = Resources.TranslationResultFailureSummary;
					this.summaryLabel.ForeColor = ZaldarenColors.WarningText;
					new LinkLabelInfo(string.Format(Resources.TranslationResultFailureDetail, projectTitle), true, false).InitializeLink(this.detailLabel);
				}
				// Partial.
				else
				{
					this.summaryLabel.Text = Resources.TranslationResultPartSuccessSummary;
					this.summaryLabel.ForeColor = ZaldarenColors.WarningText;
					new LinkLabelInfo(string.Format(string.Format(successCount == 1 ? Resources.TranslationResultSingularSuccessDetail : Resources.TranslationResultPluralSuccessDetail, projectTitle, successCount) + Environment.NewLine + Resources.TranslationResultFailureCount, failCount)).InitializeLink(this.detailLabel);
				}
			}
			// Built at runtime and docked at the top of panelActions, so it appears inside the
			// actions panel.
			var issuesLabel = new MetroLinkLabel
				{
					Dock = System.Windows.Forms.DockStyle.Top,
					TextAlign = System.Drawing.ContentAlignment.MiddleCenter,
					Parent = this.panelActions,
					LabelType = MetroLinkLabelType.Normal
				};
			issuesLabel.LinkClicked += this.IssuesLabel_LinkClicked;
			// The -1 count shows the searching text until the task completes.
			this.UpdateIssuesLabel(issuesLabel, -1);
			// The continuation runs on the dialog's thread and skips the label once the dialog is
			// disposed.
			issuesCount.ContinueWith(task =>
				{
					// A faulted or cancelled count hides the label instead of showing a number.
					if (task.Status != TaskStatus.RanToCompletion)
					{
						// Reading Exception marks a fault as observed, so it is not raised later
						// as an unobserved task exception.
						var ignored = task.Exception;
						if (!this.IsDisposed && !issuesLabel.IsDisposed)
						{
							issuesLabel.Hide();
						}
						return;
					}
					if (!this.IsDisposed && !issuesLabel.IsDisposed)
					{
						this.UpdateIssuesLabel(issuesLabel, task.Result);
					}
				}, TaskScheduler.FromCurrentSynchronizationContext()).ConfigureAwait(true);
		}

		private void UpdateIssuesLabel(MetroLinkLabel issuesLabel, int issueCount)
		{
			new LinkLabelInfo(this.GetLayoutIssueText(issueCount)).InitializeLink(issuesLabel);
		}

		private string GetLayoutIssueText(int issuesCount)
		{
			string issues;
			switch (issuesCount)
			{
				// -1 means still searching and 1 uses the singular text; every other count,
				// including 0, uses the plural format.
				case -1:
					issues = Resources.LayoutIssueSearching;
					break;
				case 1:
					issues = string.Format(Resources.LayoutIssuesDetectedSingular, issuesCount);
					break;
				default:
					issues = string.Format(Resources.LayoutIssuesDetectedPlural, issuesCount);
					break;
			}

			return issues;
		}

		/// <summary>
		/// The No result is how Show knows to open the error list.
		/// </summary>
		private void IssuesLabel_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			this.DialogResult = System.Windows.Forms.DialogResult.No;
			this.Close();
		}
	}
}
