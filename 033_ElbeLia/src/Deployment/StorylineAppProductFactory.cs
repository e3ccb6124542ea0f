/*
 * Narrows the incoming product metadata to the current channel and architecture, then wraps
 * whatever remains into one notifiable product, so Storyline updates are offered as a single
 * product.
 */
using System.Collections.Generic;
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Design.Deployment;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Deployment;

/// <summary>
/// Responsible for combining general updates for Storyline into a single product.
/// </summary>
internal sealed class StorylineAppProductFactory(
    INotifiableProductFactory notifiableProductFactory,
    IStorylineProductMetaService storylineProductMetaService)
    : IApplicationProductFactory
{
    public IList<INotifiableProduct> CreateProducts(IEnumerable<IProductMeta> sourceProductMetas)
    {
        var filtered = storylineProductMetaService.FilterForCurrentChannelAndArch(sourceProductMetas);
        // When nothing matches, the result is an empty list rather than a product with no
        // metadata.
        return filtered.Count != 0 ? [notifiableProductFactory.Create(filtered)] : [];
    }
}
