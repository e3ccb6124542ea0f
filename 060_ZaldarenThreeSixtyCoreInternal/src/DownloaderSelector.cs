/*
 * Picks either the authenticated or the unauthenticated downloader for each asset, based on the
 * URI host, the asset type and the current session. The two downloaders are injected by key
 * filter. The constructor subscribes to SessionChanged, so each decision uses the last session
 * reported, and no session exists before the first event.
 */
using System.Text.RegularExpressions;
using Autofac.Features.AttributeFilters;
using Zaldaren.ThreeSixty.Api;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class DownloaderSelector : IDownloaderSelector
    {
        /// <summary>
        /// Matches hosts ending in one of the listed suffixes, since only the end is anchored. For
        /// example, "a.priv" matches but "priv.a" does not.
        /// </summary>
        private readonly Regex authenticatedHostsRegex = new Regex(@"(dev\.vendor\.example|localhost|\.priv)$", RegexOptions.Compiled);

        private readonly IRequestConfiguration requestConfiguration;
        private readonly IDownloader unauthenticatedDownloader;
        private readonly IDownloader authenticatedDownloader;

        /// <summary>
        /// Null until SessionChanged first fires, and it can become null again through the event.
        /// </summary>
        private ISession session;

        private bool IsSignedIn => session != null && session.SignInResult.IsSignedIn;

        public DownloaderSelector(
            IRequestConfiguration requestConfiguration,
            [KeyFilter(Ioc.DownloaderKeys.Unauthenticated)] IDownloader unauthenticatedDownloader,
            [KeyFilter(Ioc.DownloaderKeys.Authenticated)] IDownloader authenticatedDownloader,
            Model.ISignIn signIn)
        {
            this.requestConfiguration = requestConfiguration;
            this.unauthenticatedDownloader = unauthenticatedDownloader;
            this.authenticatedDownloader = authenticatedDownloader;

            signIn.SessionChanged += (_, e) => session = e.Value;
        }

        public IDownloader Get(IDownloadableAsset asset)
        {
            return ShouldUseAuthenticatedDownloader(asset.Uri, asset.DownloadableAssetType)
                ? authenticatedDownloader
                : unauthenticatedDownloader;
        }

        private bool ShouldUseAuthenticatedDownloader(System.Uri uri, DownloadableAssetType downloadableAssetType)
        {
            // Don't do authenticated downloads if user isn't signed in
            if (downloadableAssetType == DownloadableAssetType.TutorialContent && !IsSignedIn)
            {
                return false;
            }

            // A host is handled when the URI lies under the configured base address or its host
            // matches the regex.
            var isHandledHost = requestConfiguration.BaseAddress.IsBaseOf(uri) || authenticatedHostsRegex.IsMatch(uri.Host);
            // For other hosts, EalDoc and Masterdata assets still go through the authenticated
            // downloader when the session's region is Cn; a null session compares as not equal,
            // which gives false.
            var isCnUseAuthenticatedDownload = (!isHandledHost && downloadableAssetType is DownloadableAssetType.EalDoc or DownloadableAssetType.Masterdata) && session?.SubscriptionRegion == SubscriptionRegion.Cn;
            var shouldUseAuthenticatedDownloader = isHandledHost || isCnUseAuthenticatedDownload;
            return shouldUseAuthenticatedDownloader;
        }
    }
}
