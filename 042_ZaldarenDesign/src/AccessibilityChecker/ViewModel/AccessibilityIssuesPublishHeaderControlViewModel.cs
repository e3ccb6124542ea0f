/*
 * Backs a publish-dialog banner that shows the accessibility checker's issue count and offers
 * Review and Hide actions. The constructor looks up the checker command and wires both actions to
 * callbacks from the caller, logging an analytics event first. Review only sets a flag and asks
 * the dialog to close. The checker opens later, when the owner calls NotifyPublishClosed.
 */
using System;
using Zaldaren.Design.Commands;
using Zaldaren.Wpf;
using ICommand = System.Windows.Input.ICommand;
using CommandManager = Zaldaren.Wpf.CommandManager;
using Command = Zaldaren.Wpf.Command;


namespace Zaldaren.Design.AccessibilityChecker.ViewModel
{
    internal sealed class AccessibilityIssuesPublishHeaderControlViewModel : NotifyPropertyChangedSource
    {
        private bool reviewRequested;
        private bool isPublishing;
        private readonly IAccessibilityCheckerCountCommand checkerCommand;

        public ICommand ReviewCommand { get; }
        public ICommand HideCommand { get; }

        /// <summary>
        /// With no checker command this is 0, so the header and body use their plural texts.
        /// </summary>
        public int IssueCount => checkerCommand?.IssueCount ?? 0;

        public string HeaderText => IssueCount == 1
            ? Properties.Resources.AccessibilityPublishHeaderSingular
            : string.Format(Properties.Resources.AccessibilityPublishHeaderPluralFormatString, IssueCount);

        public string BodyText => IssueCount == 1
            ? Properties.Resources.AccessibilityPublishHeaderTextSingular
            : Properties.Resources.AccessibilityPublishHeaderTextPlural;

        public bool IsPublishing
        {
            get => isPublishing;
            set
            {
                isPublishing = value;
                NotifyPropertyChanged(nameof(IsPublishing));
                // CanReview is derived from isPublishing, so its change is raised here as well.
                NotifyPropertyChanged(nameof(CanReview));
            }
        }

        public bool CanReview => !isPublishing;

        public AccessibilityIssuesPublishHeaderControlViewModel(Action requestClose, Action requestHide)
        {
            // If the command is missing or of another type, checkerCommand stays null, and every
            // use of it is null-guarded.
            if (Commands.Command.GetCommand("AccessibilityChecker") is IAccessibilityCheckerCountCommand command)
            {
                checkerCommand = command;
            }

            ReviewCommand = new Command(() =>
            {
                TrackAnalytics(review: true, hide: false);
                reviewRequested = true;
                requestClose();
            });

            HideCommand = new Command(() =>
            {
                TrackAnalytics(review: false, hide: true);
                requestHide();
            });
        }

        public void NotifyPublishClosed()
        {
            // Only Review sets this flag, so after Hide or a plain close nothing opens.
            if (reviewRequested)
            {
                checkerCommand?.DisplayAccessibilityChecker("Publish Dialog");
            }
        }

        private void TrackAnalytics(bool review, bool hide)
        {
            Zaldaren.Instances.Analytics.Track(
                "publish-banner-interaction",
                new System.Collections.Generic.Dictionary<string, object>
                {
                    { "accessibility-publish-banner-review", review },
                    { "accessibility-publish-banner-close", hide }
                });
        }
    }
}
