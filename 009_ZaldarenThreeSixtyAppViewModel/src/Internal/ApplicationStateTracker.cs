/*
 * Watches page changes for sign-in loops, meaning repeated arrivals at the sign-in page that the
 * user did not cause. Null and loading pages are ignored, so sign-in, loading, sign-in counts as a
 * repeat.
 */
using Serilog;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal sealed class ApplicationStateTracker
    {
        private readonly ILogger logger;

        private Page? previousPage;
        private int signInLoopIteration;

        public ApplicationStateTracker(ILogger logger)
        {
            this.logger = logger;
        }

        public void NotifyPageChanged(Page? page, PageChangeReason reason)
        {
            if (!page.HasValue || page == Page.Loading)
            {
                return;
            }

            // The first real page only records a baseline.
            if (!previousPage.HasValue)
            {
                previousPage = page;
                return;
            }

            if (page != Page.SignIn)
            {
                // Any page other than sign-in resets the loop counter.
                signInLoopIteration = 0;
            }

            if (previousPage == page && page == Page.SignIn && reason != PageChangeReason.UserInitiated)
            {
                logger.Warning("Sign-in loop detected (iteration: {SignInLoopIteration})", signInLoopIteration);
                // Analytics fires only on the first repeat of a loop; later repeats are only
                // logged. Example: sign-in followed by two more Workflow sign-ins logs iterations
                // 0 and 1 and tracks once.
                if (signInLoopIteration == 0)
                {
                    Instances.Analytics.Track("sign-in-loop-detected");
                }

                ++signInLoopIteration;
            }

            previousPage = page;
        }
    }
}
