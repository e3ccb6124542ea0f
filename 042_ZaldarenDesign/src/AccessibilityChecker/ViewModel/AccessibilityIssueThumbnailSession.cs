/*
 * Loads a thumbnail for one issue and publishes it on the main thread, then raises
 * ThumbnailChanged. RequestIfNeeded asks the strategy for a request. It either publishes a ready
 * image or calls the begin delegate, whose callback finishes the work through
 * CompleteThumbnailRequest. A generation counter is bumped by each new request and by Cancel,
 * UpdateIssue and Dispose. PublishThumbnail drops any result whose generation is no longer
 * current. Render failures are logged and published as a null thumbnail, which still clears
 * IsLoading.
 */
namespace Zaldaren.Design.AccessibilityChecker.ViewModel
{
    using Zaldaren;
    using Zaldaren.Design;
    using Zaldaren.Design.ErrorList.Issues;
    using Zaldaren.Design.Shapes;
    using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
    using Zaldaren.Model;
    using Zaldaren.Resources;
    using Zaldaren.Wpf;
    using Microsoft.VisualStudio.Threading;
    using Serilog;
    using System;
    using System.Drawing.Imaging;
    using System.Threading;
    using System.Windows.Media.Imaging;

    internal sealed class AccessibilityIssueThumbnailSession : IAccessibilityIssueThumbnailSession
    {
        private IPotentialIssue issue;
        /// <summary>
        /// Example: a request captures 3, Cancel raises the counter to 4, and the later result for
        /// 3 is discarded.
        /// </summary>
        private int generation;
        /// <summary>
        /// Holds 0 or 1, and is set once by Interlocked.Exchange.
        /// </summary>
        private int disposed;
        private readonly IAccessibilityIssueThumbnailStrategy strategy;
        private readonly JoinableTaskFactory jtf;
        private readonly ILogger logger;

        public event EventHandler ThumbnailChanged;

        public BitmapImage Thumbnail { get; private set; }

        public bool IsLoading { get; private set; }

        public AccessibilityIssueThumbnailSession(IPotentialIssue issue, IAccessibilityIssueThumbnailStrategy strategy, JoinableTaskFactory jtf, ILogger logger)
        {
            this.issue = issue ?? throw new ArgumentNullException(nameof(issue));
            this.strategy = strategy ?? throw new ArgumentNullException(nameof(strategy));
            this.jtf = jtf ?? throw new ArgumentNullException(nameof(jtf));
            this.logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public void Dispose()
        {
            // Exchange returns the old value, so only the first caller runs the rest of Dispose.
            if (Interlocked.Exchange(ref disposed, 1) != 0)
            {
                return;
            }

            Interlocked.Increment(ref generation);
            IsLoading = false;
            // Dropping the handlers releases subscribers even if a render is still running.
            ThumbnailChanged = null;
        }

        public void RequestIfNeeded()
        {
            // A session that already holds a thumbnail or is waiting for one does not start
            // another render.
            if (IsDisposed() || Thumbnail != null || IsLoading)
            {
                return;
            }

            var request = strategy.CreateRequest(issue);
            // A null request means the issue has nothing to show, and IsLoading stays false.
            if (request == null)
            {
                return;
            }

            var requestGeneration = Interlocked.Increment(ref generation);

            IsLoading = true;

            // A ready image still goes through PublishThumbnail, so the assignment happens on the
            // main thread and is checked against the generation.
            if (request.BeginGetThumbnail == null)
            {
                PublishThumbnail(request.CompletedThumbnail, requestGeneration).Forget();
                return;
            }

            try
            {
                // The callback can run on any thread. It ends the render there, and
                // PublishThumbnail then switches to the main thread.
                request.BeginGetThumbnail(asyncResult => CompleteThumbnailRequest(asyncResult, request.EndGetThumbnail, requestGeneration).Forget());
            }
            catch (Exception ex)
            {
                logger.Debug(ex, "Failed to begin rendering accessibility checker issue thumbnail");
                // Publishing null clears IsLoading, so a failed start does not leave the session
                // stuck loading.
                PublishThumbnail(null, requestGeneration).Forget();
            }
        }

        public void Cancel()
        {
            // Does not stop the underlying render, it only makes that render's result stale.
            Interlocked.Increment(ref generation);
            IsLoading = false;
        }

        public void UpdateIssue(IPotentialIssue updatedIssue)
        {
            // Cancel comes first so a pending result for the old issue cannot overwrite this one.
            // Clearing Thumbnail lets the next RequestIfNeeded render the new issue.
            Cancel();
            issue = updatedIssue ?? throw new ArgumentNullException(nameof(updatedIssue));
            Thumbnail = null;
        }

        internal JoinableTask CompleteThumbnailRequest(IAsyncResult asyncResult, Func<IAsyncResult, IThumbnail> endGetThumbnail, int requestGeneration)
        {
            BitmapImage completedThumbnail = null;

            try
            {
                // The IThumbnail is disposed once its image has been converted to a BitmapImage.
                using (var thumbnail = endGetThumbnail(asyncResult))
                {
                    completedThumbnail = thumbnail?.Image?.ToBitmapImage();
                }
            }
            catch (Exception ex)
            {
                logger.Debug(ex, "Failed to render accessibility checker issue thumbnail");
            }

            return PublishThumbnail(completedThumbnail, requestGeneration);
        }

        private JoinableTask PublishThumbnail(BitmapImage completedThumbnail, int requestGeneration)
        {
            return jtf.RunAsync(async () =>
            {
                await jtf.SwitchToMainThreadAsync();

                // The check runs after the switch to the main thread, so staleness is judged at
                // the moment of assignment.
                if (IsDisposed() || CurrentGeneration() != requestGeneration)
                {
                    return;
                }

                Thumbnail = completedThumbnail;
                IsLoading = false;
                ThumbnailChanged?.Invoke(this, EventArgs.Empty);
            });
        }

        /// <summary>
        /// CompareExchange with 0 and 0 is an atomic read that never changes the value.
        /// </summary>
        private int CurrentGeneration() => Interlocked.CompareExchange(ref generation, 0, 0);

        private bool IsDisposed() => Interlocked.CompareExchange(ref disposed, 0, 0) != 0;
    }
}
