/*
 * Narrows a set of product metas to the Storyline builds for the subscription's current channel
 * that are 64-bit.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Common.Deployment.Internal
{
    internal sealed class StorylineProductMetaService : IStorylineProductMetaService
    {
        private readonly ISubscriptionChannelInformation subscriptionChannelInformation;

        public StorylineProductMetaService(ISubscriptionChannelInformation subscriptionChannelInformation)
        {
            this.subscriptionChannelInformation = subscriptionChannelInformation;
        }

        public List<IProductMeta> FilterForCurrentChannelAndArch(IEnumerable<IProductMeta> productMetas)
        {
            // The channel is resolved once per call from the subscription's raw channel id.
            ProductChannel currentChannel = ProductChannelIds.GetProductChannel(subscriptionChannelInformation.RawChannelId);
            // Metas that do not expose an architecture are dropped, as are non-Storyline,
            // other-channel and non-X64 metas; the result is a new list.
            return productMetas.Where(meta => meta.ProductFamily == ProductFamily.Storyline && meta.ProductChannel == currentChannel && meta is IArchitectureAwareProduct {PlatformArchitecture: var productArchitecture} && productArchitecture == System.Runtime.InteropServices.Architecture.X64)
                               .ToList();
        }
    }
}
