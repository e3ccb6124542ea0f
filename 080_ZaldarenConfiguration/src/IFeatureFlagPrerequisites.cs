namespace Zaldaren.Configuration
{
  /// <summary>
  /// Lightweight abstraction for determining whether a flag is turned on
  /// </summary>
  public interface IFeaturePrerequisiteCriteria
  {
    /// <summary>
    /// The id for this release channel
    /// </summary>
    string ChannelId { get; }

    /// <summary>
    /// The name of this product without a version
    /// </summary>
    string InvariantProductName { get; }

    /// <summary>
    /// Determines whether the user identified in this run is an internal user using a product name
    /// </summary>
    bool IsUserInternal { get; }

    /// <summary>
    /// Tells whether the feature flag is enabled or not after considering all data sources
    /// </summary>
    /// <param name="featureFlag">The feature flag to check</param>
    /// <returns>True when the flag should be considered on (based on all data sources)</returns>
    bool FeatureFlagEnabled(IFeatureFlag<IMutability> featureFlag);
  }

  /// <summary>
  /// Lightweight check for whether prerequisites for a feature are met
  /// </summary>
  /// <typeparam name="T">An indicator of whether this instance can be stored by factories</typeparam>
  public interface IFeaturePrerequisite<out T> where T : IMutability
  {
    /// <summary>
    /// Tells whether prerequisites are met according to the evaluation criteria passed-in
    /// </summary>
    bool IsMet(IFeaturePrerequisiteCriteria criteria);

    /// <summary>
    /// Gets the status of the current prerequisite in a human-readable string
    /// </summary>
    string GetStatusDescription(IFeaturePrerequisiteCriteria criteria);
  }

  /// <summary>
  /// A compound prerequisite checks against multiple pre-requisites
  /// </summary>
  /// <typeparam name="T">An indicator of whether this instance can be stored by factories</typeparam>
  public interface ICompoundFeaturePrerequisite<out T> : IFeaturePrerequisite<T> where T : IMutability
  {
    /// <summary>
    /// A compound prerequisite holds its child checks here; how they are combined is up to the
    /// implementation.
    /// </summary>
    IFeaturePrerequisite<T>[] Prerequisites { get; }
  }
}
