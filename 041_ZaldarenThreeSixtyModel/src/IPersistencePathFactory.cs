using System.Collections.Generic;


namespace Zaldaren.ThreeSixty.Model
{
  /// <summary>
  /// Represents a factory for persistence paths
  /// </summary>
  public interface IPersistencePathFactory
  {
    /// <summary>
    /// Creates a new path
    /// </summary>
    /// <param name="path">The path</param>
    /// <returns>The new path</returns>
    IPersistencePath Create(IEnumerable<string> path);
  }
}
