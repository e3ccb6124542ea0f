/*
 * Backs a publish header that reports the accessibility checker's issue count and offers review or
 * hide actions. The constructor looks up the command registered as "AccessibilityChecker" and
 * keeps it only if it implements the count interface. Review records analytics, remembers the
 * request and calls the close callback. The checker opens later, when the caller invokes
 * NotifyPublishClosed after closing.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Zaldaren.Design.ErrorList.Commands;
using Zaldaren.Design.Properties;
using Zaldaren.Wpf;

namespace Zaldaren.Design.ErrorList.ViewModel
{
    using Resources = Zaldaren.Design.Properties.Resources;

    internal sealed class AccessibilityIssuesPublishHeaderControlViewModel
    {
        private bool reviewRequested;
        private readonly IAccessibilityCheckerCountCommand checkerCommand;
        public ICommand ReviewCommand { get; }
        public ICommand HideCommand { get; }

        /// <summary>
        /// Reads 0 when no matching checker command was found.
        /// </summary>
        public int IssueCount => this.checkerCommand?.IssueCount ?? 0;

        /// <summary>
        /// A count of 3 gives the plural format filled with 3; a count of 1 gives the singular
        /// text, which has no number; 0 also takes the plural branch.
        /// </summary>
        public string HeaderText => IssueCount != 1
            ? string.Format(Resources.AccessibilityPublishHeaderPluralFormatString, IssueCount)
            : Resources.AccessibilityPublishHeaderSingular;

        public string BodyText => IssueCount != 1
            ? Resources.AccessibilityPublishHeaderTextPlural
            : Resources.AccessibilityPublishHeaderTextSingular;

        public AccessibilityIssuesPublishHeaderControlViewModel(System.Action requestClose, System.Action requestHide)
        {
            if (Zaldaren.Design.Commands.Command.GetCommand("AccessibilityChecker") is IAccessibilityCheckerCountCommand checkerCommand)
                this.checkerCommand = checkerCommand;

            ReviewCommand = new Command(
                () =>
                {
                    TrackAnalytics(review: true, hide: false);

                    // Set before requestClose, so a NotifyPublishClosed reached from within the
                    // close callback already sees it.
                    reviewRequested = true;
                    requestClose();
                }
            );

            HideCommand = new Command(
                () =>
                {
                    TrackAnalytics(review: false, hide: true);
                    requestHide();
                }
            );
        }

        public void NotifyPublishClosed()
        {
            // The flag is never cleared, so each later call opens the checker again.
            if (reviewRequested)
                checkerCommand?.DisplayAccessibilityChecker();
        }

        private void TrackAnalytics(bool review, bool hide)
        {
            // Both keys are always sent; each command sets exactly one of them to true.
            Zaldaren.Instances.Analytics.Track("publish-banner-interaction", new Dictionary<string, object>
            {
                {"accessibility-publish-banner-review", review},
                {"accessibility-publish-banner-close", hide},
            });
        }
    }
}
