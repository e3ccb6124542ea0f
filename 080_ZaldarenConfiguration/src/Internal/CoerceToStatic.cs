/*
 * Wraps a prerequisite of any mutability as a static one, forwarding IsMet to it unchanged.
 */
using System;

namespace Zaldaren.Configuration.Internal;

/// <summary>
/// Temporary.
/// </summary>
[Obsolete("Do not use this for new features, it exists as a compatibility shim for Localization/AI features until their usages may be updated to support dynamic behavior.")]
internal sealed class CoerceToStatic : IFeaturePrerequisite<Static>
{
    private readonly IFeaturePrerequisite<IMutability> prerequisite;

    public CoerceToStatic(IFeaturePrerequisite<IMutability> prerequisite)
    {
        this.prerequisite = prerequisite;
    }

    public bool IsMet(IFeaturePrerequisiteCriteria criteria) => this.prerequisite.IsMet(criteria);

    /// <summary>
    /// Yields the runtime type name followed by the inner description in square brackets, e.g.
    /// CoerceToStatic[inner text].
    /// </summary>
    public string GetStatusDescription(IFeaturePrerequisiteCriteria criteria) =>
        this.GetType().Name + $"[{this.prerequisite.GetStatusDescription(criteria)}]";
}
