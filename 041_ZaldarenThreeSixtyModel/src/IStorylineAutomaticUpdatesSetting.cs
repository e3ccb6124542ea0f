using System;
namespace Zaldaren.ThreeSixty.Model
{
  /// <summary>
  /// Provides services to manage the "Automatic Updates" setting.
  /// </summary>
  public interface IStorylineAutomaticUpdatesSetting
  {
    /// <summary>
    /// Optionally raised when the setting is updated (useful when multiple CA instances are opened)
    /// </summary>
    event Action<object, bool> SettingUpdated;

    /// <summary>
    /// Gets whether automatic updates are enabled.
    /// </summary>
    bool IsStorylineAutomaticUpdatesEnabled { get; set; }

    /// <summary>
    /// Returns the current setting as the value reported to analytics.
    /// </summary>
    string GetAnalyticsValue();
  }
}
