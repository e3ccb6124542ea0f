namespace Zaldaren.Configuration.Internal;

/// <summary>
/// Represents a set of conditions required for a particular feature to be considered enabled.
/// </summary>
internal sealed class Feature : FeatureBase<Static, Static>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="Feature"/> class.
    /// </summary>
    /// <param name="featureFlag">
    /// Stores the <see cref="IFeatureFlag{TMut}" />.
    /// </param>
    /// <param name="prerequisites">
    /// Stores a number of <see cref="IFeaturePrerequisite{TMut}" />s that define the conditions to consider the feature enabled.
    /// </param>
    public Feature(IFeatureFlag<Static> featureFlag, params IFeaturePrerequisite<Static>[] prerequisites)
        : base(featureFlag, prerequisites)
    {
    }

    /// <summary>
    /// A static feature takes only static prerequisites. Dynamic ones must be wrapped, for example
    /// with CoerceToStatic.
    /// </summary>
    public Feature(
        IFeatureFlag<Static> featureFlag,
        bool isSerializedToPlayer,
        params IFeaturePrerequisite<Static>[] prerequisites)
        : base(featureFlag, isSerializedToPlayer, prerequisites)
    {
    }

    /// <summary>
    /// Builds the feature from a name. Flag resolution is left to FeatureBase.
    /// </summary>
    public Feature(string featureName, params IFeaturePrerequisite<Static>[] prerequisites)
        : base(featureName, prerequisites)
    {
    }

    /// <summary>
    /// A name-based overload that also takes the serialization setting.
    /// </summary>
    public Feature(string featureName, bool isSerializedToPlayer, params IFeaturePrerequisite<Static>[] prerequisites)
        : base(featureName, isSerializedToPlayer, prerequisites)
    {
    }
}
