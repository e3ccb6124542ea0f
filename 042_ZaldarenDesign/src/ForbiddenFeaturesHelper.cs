using Zaldaren.Design.Document;
using Zaldaren.Model;
using Zaldaren.Package;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Design;

/// <summary>
/// Evaluates activated features of .zaldaren file against the user license 
/// </summary>
public static class ForbiddenFeaturesHelper
{
    /// <summary>
    /// Determines whether the specified featureEnforcers are forbidden.  
    /// </summary>
    public static bool ForbiddenFeatures(IPackage package, IEnumerable<IForbiddenFeatureEnforcer> featureEnforcers)
    {
        var featureManifest = XStreamingContext.GetFeatureManifest(package).ToList();
        // An empty manifest or no enforcer that reports a forbidden feature gives false; otherwise
        // true.
        if (featureManifest.Count == 0)
            return false;

        // Only the count is used, so the descriptions are collected but only emptiness decides the
        // result.
        var packageFeatures = featureEnforcers.Where(feature => feature.IsForbidden(featureManifest)).Select(feature => feature.Description).ToList();
        if (packageFeatures.Count == 0)
            return false;

        return true;
    }
}
