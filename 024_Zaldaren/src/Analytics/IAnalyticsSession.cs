/*
 * Disposable per-session counter contract where each Increment member bumps one named count. The
 * layout-action and display-language members take an argument that selects which count changes.
 * The session also exposes a toggle tracker.
 */
using System;

namespace Zaldaren.Analytics
{
    public interface IAnalyticsSession : IDisposable
    {
        void IncrementErrorDialogCount();
        void IncrementCommentsBrowserPageLoadFailedCount();
        void IncrementCommentsBrowserPageLoadCount();
        void IncrementAiBrowserPageLoadFailedCount();
        void IncrementAiBrowserPageLoadCount();
        void IncrementLayoutIssueFinderLoadCount();
        void IncrementLayoutIssueFinderWithActionsLoadCount();
        /// <summary>
        /// Takes a step size, which defaults to 1, so several resolutions can be counted in one
        /// call.
        /// </summary>
        void IncrementLayoutIssueFinderResolvedCount(int incrementBy = 1);
        void IncrementLayoutIssueFinderNoActionTakenCount();
        void IncrementLayoutIssueFinderNoActionSavedCount();
        void IncrementLayoutActionTypeChangeCount(string layoutAction);

        /// <summary>
        /// Increments the appropriate counter for a display language change
        /// based on whether it was user-initiated or automatic.
        /// </summary>
        void IncrementDisplayLanguageChangeCount(Translation.DisplayLanguageChangeReason reason);

        /// <summary>
        /// Typed as the concrete ToggleTracker class rather than the IToggleTracker interface.
        /// </summary>
        ToggleTracker ToggleTracker { get; }
    }
}
