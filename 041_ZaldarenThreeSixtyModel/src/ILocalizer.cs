namespace Zaldaren.ThreeSixty.Model
{
  /// <summary>
  /// Represents a localization library
  /// </summary>
  public interface ILocalizer
  {
    /// <summary>
    /// Gets whether the localizer is valid
    /// </summary>
    /// <returns>Whether the localizer is valid</returns>
    bool IsValid { get; }

    /// <summary>
    /// Gets whether localization with specific key exists
    /// </summary>
    /// <param name="name">The key of localization</param>
    /// <returns>Whether a localization with the specific key exists</returns>
    bool HasLocalization(string name);

    /// <summary>
    /// Gets a localization based on key
    /// </summary>
    /// <param name="name">The key of localization</param>
    /// <returns>The localization</returns>
    string GetLocalization(string name);
  }
}
