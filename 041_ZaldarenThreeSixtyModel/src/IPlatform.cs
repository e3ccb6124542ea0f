using System;


namespace Zaldaren.ThreeSixty.Model
{
  /// <summary>
  /// Represents an OS platform 
  /// </summary>
  public interface IPlatform
  {
    /// <summary>
    /// Gets the OS
    /// </summary>
    PlatformOs Os { get; }

    /// <summary>
    /// Gets the platform type
    /// </summary>
    PlatformType Type { get; }
  }
}
