/*
 * Decides from a manifest of name, capability and forbidden tuples whether use is forbidden.
 * Description supplies the accompanying text.
 */
using System.Collections.Generic;

namespace Zaldaren.Model;

public interface IForbiddenFeatureEnforcer
{
    string Description { get; }

    bool IsForbidden(IEnumerable<(string featureName, string featureCapability, bool forbidden)> featureManifest);
}
