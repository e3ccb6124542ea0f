namespace Zaldaren.Configuration.Internal;

/// <summary>
/// Represents a set of conditions required for a particular feature to be considered enabled.
/// </summary>
internal sealed class DynamicFeature : FeatureBase<Dynamic, IMutability>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DynamicFeature"/> class.
    /// </summary>
    /// <param name="featureFlag">
    /// Stores the <see cref="IFeatureFlag{TMut}" />.
    /// </param>
    /// <param name="prerequisites">
    /// Stores a number of <see cref="IFeaturePrerequisite{TMut}" />s that define the conditions to consider the feature enabled.
    /// </param>
    public DynamicFeature(IFeatureFlag<Dynamic> featureFlag, params IFeaturePrerequisite<IMutability>[] prerequisites)
        : base(featureFlag, prerequisites)
    {
    }

    /// <summary>
    /// isSerializedToPlayer is passed through to FeatureBase, which decides what it does.
    /// Prerequisites of any mutability are accepted here, because a dynamic feature may depend on
    /// changing conditions.
    /// </summary>
    public DynamicFeature(
        IFeatureFlag<Dynamic> featureFlag,
        bool isSerializedToPlayer,
        params IFeaturePrerequisite<IMutability>[] prerequisites)
        : base(featureFlag, isSerializedToPlayer, prerequisites)
    {
    }

    /// <summary>
    /// Builds the feature from a name instead of a flag. How the flag is resolved is left to
    /// FeatureBase.
    /// </summary>
    public DynamicFeature(string featureName, params IFeaturePrerequisite<IMutability>[] prerequisites)
        : base(featureName, prerequisites)
    {
    }

    /// <summary>
    /// A name-based overload that also takes the serialization setting.
    /// </summary>
    public DynamicFeature(
        string featureName,
        bool isSerializedToPlayer,
        params IFeaturePrerequisite<IMutability>[] prerequisites)
        : base(featureName, isSerializedToPlayer, prerequisites)
    {
    }
}
