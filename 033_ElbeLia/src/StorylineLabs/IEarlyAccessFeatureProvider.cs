/*
 * Contract for supplying the wrapped early access features that the Labs list shows.
 */
using System.Collections.Generic;

namespace ElbeLia.StorylineLabs;

public interface IEarlyAccessFeatureProvider
{
    IEnumerable<EarlyAccessFeatureWrapper> GetEarlyAccessFeatures();
}
