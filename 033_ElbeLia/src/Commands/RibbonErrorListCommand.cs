/*
 * Localization feature command that opens one error-list window and shows as checked while it is
 * open. It is visible only for multi-language projects and re-evaluates its state when languages
 * change. The window is closed when the current project changes or becomes null. A window is
 * created on the first Show and dropped when it closes, so the next Show creates a new one.
 */
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.ErrorList.View;
using static Zaldaren.Instances;
using Zaldaren.Resources;
using ElbeLia.Properties;
using Zaldaren.Windows.Forms;
using System;
using System.Windows.Forms;
using Zaldaren.Model;
using static Zaldaren.Globalization.Translation.Messages;

namespace ElbeLia.Commands
{
	public sealed class RibbonErrorListCommand : FeatureCommand, IInitializable
	{
		private readonly IDisposable languagesChangedSubscription;
		private ErrorListViewWindow errorListViewWindow;

		internal RibbonErrorListCommand()
		{
			Shortcut = System.Windows.Forms.Shortcut.None;
			Image = StockResources.GetSharedImage(StockImages.MultiLanguage32x32);
			Events |= ProjectEvent.CurrentProjectChanged;
			// Unsubscribed in Dispose, together with the languages subscription.
			ProjectFile.CurrentProjectChanged += ProjectFileOnCurrentProjectChanged;
            // Any LanguagesChanged message re-runs the update, so Visible follows the project's
            // multi-language flag.
            languagesChangedSubscription = Zaldaren.ApplicationDispatcher.Messages
                .Observe(new[] { typeof(LanguagesChanged) })
                .Subscribe(_ => base.Update());
		}

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            languagesChangedSubscription.Dispose();
            ProjectFile.CurrentProjectChanged -= ProjectFileOnCurrentProjectChanged;
        }

        private void ProjectFileOnCurrentProjectChanged(object sender, EventArgs eventArgs)
        {
            errorListViewWindow?.Close();
        }

        public override IFeature Feature => Features.Localization;

		public override string Text => Properties.Resources.ErrorListTextTwoLines;

		public override string MenuTitle => Properties.Resources.ErrorListText;

		public override string ToolTipTitle => Properties.Resources.ErrorListToolTip;

		protected override void OnExecute(params object[] values)
		{
			// True only when values holds exactly one element and that element is true; any other
			// arguments open the window with its default scope.
			var defaultToProjectWide = values is [true];

			Show(defaultToProjectWide);
		}

		public void Show(bool defaultToProjectWide = false)
		{
			if (errorListViewWindow == null)
			{
				errorListViewWindow = new ErrorListViewWindow();
				errorListViewWindow.Closed += ErrorListViewWindowOnClosed;
				// Counted once per created window, not once per Show.
				AnalyticsSession.IncrementLayoutIssueFinderLoadCount();
			}

			errorListViewWindow.Show(MainForm.Handle, defaultToProjectWide);
			// Updates Checked now that the window exists.
			Update();
		}

		private void ErrorListViewWindowOnClosed(object sender, EventArgs eventArgs)
		{
			// Detaching and clearing the field lets the next Show build a fresh window, and the
			// update that follows clears Checked.
			errorListViewWindow.Closed -= ErrorListViewWindowOnClosed;
			errorListViewWindow = null;
			Update();
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();

			Checked = errorListViewWindow != null;

			// A null project counts as not multi-language, which hides the command.
			Visible = Project?.IsMultiLanguageProject ?? false;

			if (Project == null)
			{
				errorListViewWindow?.Close();
			}
		}
	}
}
