using System.ComponentModel;

namespace Zaldaren.Configuration
{
  /// <summary>
  /// Defines the different sources for a feature flag's current value
  /// </summary>
  public enum FeatureFlagSource
  {
    /// <summary>
    /// set in app config
    /// </summary>
    [Description("set in app config")]
    AppConfig,

    /// <summary>
    /// overridden in the registry
    /// </summary>
    [Description("overridden in the registry")]
    FeatureFlagsRegistry,

    /// <summary>
    /// default value
    /// </summary>
    [Description("default value")]
    DefaultValue,

    /// <summary>
    /// set remotely
    /// </summary>
    [Description("set remotely")]
    Remote,

    /// <summary>
    /// set in Launch Darkly
    /// </summary>
    [Description("set in Launch Darkly")]
    LaunchDarkly,

    /// <summary>
    /// Launch Darkly flag overriden by user preference
    /// </summary>
    [Description("Launch Darkly flag overriden by user preference")]
    EarlyAccessRegistry,

    /// <summary>
    /// set by the account's shared Labs opt-in
    /// </summary>
    [Description("set by the account's shared Labs opt-in")]
    SharedLabs
  }
}
