/*
 * Supplies the folder names that lay out workspace paths for Storyline. The API cache version
 * folder is derived from the subscription channel, and the versioned segment comes from product
 * information. Both dependencies are read on each property access rather than copied at
 * construction.
 */
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.ThreeSixty.Core.Internal;
using Zaldaren.Model;

namespace Zaldaren.ThreeSixty.Core
{
    public sealed class StorylineWorkspacePathSettings : IWorkspacePathSettings
    {
        private readonly IProductInformation productInformation;
        private readonly ISubscriptionChannelInformation subscriptionChannelInformation;

        public StorylineWorkspacePathSettings(
            IProductInformation productInformation,
            ISubscriptionChannelInformation subscriptionChannelInformation)
        {
            this.productInformation = productInformation;
            this.subscriptionChannelInformation = subscriptionChannelInformation;
        }

        public string ApiCacheFolderName => "ApiCache";

        /// <summary>
        /// If RawChannelId is "beta", the folder is "v2-beta", so each channel gets a separate
        /// cache folder.
        /// </summary>
        public string ApiCacheVersionFolderName => "v2-" + this.subscriptionChannelInformation.RawChannelId;

        public string ZaldarenFolderName => "Zaldaren";

        public string VersionedPathSegment => this.productInformation.VersionedPathSegment;
    }
}
