/*
 * Decides a package's state in priority order. Downloading comes first, then a downloaded package
 * counts as available. Next, a package is locked if the user is in trial and it is not offered in
 * trial; otherwise it is unavailable. The async path asks for a single download state when the
 * library also implements IEnhancedFactory, and otherwise uses the synchronous checks.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    using System;
    using System.Threading.Tasks;
    using ThreeSixty.Model;

    internal sealed class StateCalculator : IStateCalculator
    {
        private readonly IContentLibraryPackageLibrary<IContentLibraryPackageMeta> contentLibraryPackageLibrary;
        private readonly bool isUserInTrial;

        public StateCalculator(
            IContentLibraryPackageLibrary<IContentLibraryPackageMeta> contentLibraryPackageLibrary,
            bool isUserInTrial)
        {
            this.contentLibraryPackageLibrary = contentLibraryPackageLibrary;
            this.isUserInTrial = isUserInTrial;
        }

        public async Task<State> CalculateAsync(IContentLibraryPackageMeta meta)
        {
            // Libraries that also implement IEnhancedFactory report one combined download state;
            // all other libraries go through IsDownloading and IsDownloaded.
            if (contentLibraryPackageLibrary is IEnhancedFactory enhancedFactory)
            {
                // ConfigureAwait(false) lets the rest of the method continue without returning to
                // the caller's context.
                var downloadState =
                    await enhancedFactory.GetDownloadStateAsync(meta.Id).ConfigureAwait(false);

                if (downloadState == DownloadState.Downloading)
                {
                    return State.Downloading;
                }

                if (downloadState == DownloadState.Downloaded)
                {
                    return State.Available;
                }

                // The trial lock is checked only for packages that are neither downloaded nor
                // downloading, so a downloaded non-trial package stays Available for a trial user.
                if (isUserInTrial && !meta.IsAvailableInTrial)
                {
                    return State.Locked;
                }

                return State.Unavailable;
            }

            // The fallback runs synchronously, and the returned task completes with its result.
            return Calculate(meta);
        }

        public State Calculate(IContentLibraryPackageMeta contentLibraryPackageMeta)
        {
            // Downloading is tested before downloaded, so a package reported as both counts as
            // Downloading.
            if (contentLibraryPackageLibrary.IsDownloading(contentLibraryPackageMeta.Id))
            {
                return State.Downloading;
            }

            if (contentLibraryPackageLibrary.IsDownloaded(contentLibraryPackageMeta.Id))
            {
                return State.Available;
            }

            if (isUserInTrial && !contentLibraryPackageMeta.IsAvailableInTrial)
            {
                return State.Locked;
            }

            return State.Unavailable;
        }
    }
}
