using System;
namespace Zaldaren.ThreeSixty.Model
{
  /// <summary>
  /// Provides services to manage the "Automatic Updates" setting.
  /// </summary>
  public interface IStorylineAutomaticUpdateOnCloseSetting
  {
    /// <summary>
    /// Optionally raised when the setting is updated (useful when multiple CA instances are opened)
    /// </summary>
    event Action<object, bool> SettingUpdated;

    /// <summary>
    /// Gets whether automatic updates are enabled.
    /// </summary>
    bool IsStorylineAutomaticUpdateOnCloseEnabled { get; set; }
  }
}
