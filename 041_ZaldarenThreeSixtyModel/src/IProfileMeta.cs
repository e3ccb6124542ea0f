namespace Zaldaren.ThreeSixty.Model
{
  /// <summary>
  /// Provides information about the current user's profile
  /// </summary>
  public interface IProfileMeta
  {
    /// <summary>
    /// The current user's first name
    /// </summary>
    /// <value>
    /// The current user's first name
    /// </value>
    string FirstName { get; }

    /// <summary>
    /// The current user's last name
    /// </summary>
    /// <value>
    /// The current user's last name
    /// </value>
    string LastName { get; }
  }
}
