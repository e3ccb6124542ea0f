/*
 * Treats a feature as a prerequisite that holds when all of that feature's own prerequisites hold
 * against the given criteria. It also formats a one-line status.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using Serilog;

namespace Zaldaren.Configuration;

internal sealed class FeaturePrerequisite<TMut>(IFeature<TMut, IMutability> feature) : IFeaturePrerequisite<TMut> where TMut: IMutability
{
    public IFeature<TMut, IMutability> Feature { get; } = feature;

    public bool IsMet(IFeaturePrerequisiteCriteria criteria)
    {
        // All returns true on an empty list, so a feature with no prerequisites counts as met.
        return Feature.Prerequisites.All(prerequisite => prerequisite.IsMet(criteria));
    }

    public string GetStatusDescription(IFeaturePrerequisiteCriteria criteria)
    {
        // Example: Feature 'X' enabled (true), where the bool is lower-cased.
        return $"Feature '{Feature.FeatureName}' enabled ({IsMet(criteria).ToString().ToLower()})";
    }
}
