using System.Collections.Generic;


namespace Zaldaren.ThreeSixty.Model
{
  /// <summary>
  /// Represents a persistence container
  /// </summary>
  public interface IPersistenceContainer
  {
    /// <summary>
    /// Gets the path
    /// </summary>
    /// <value>
    /// The path
    /// </value>
    IPersistencePath Path { get; }

    /// <summary>
    /// Gets the containers
    /// </summary>
    /// <value>
    /// The containers
    /// </value>
    IEnumerable<IPersistenceContainer> Containers { get; }

    /// <summary>
    /// Gets the items
    /// </summary>
    /// <value>
    /// The items
    /// </value>
    IEnumerable<IPersistenceItem> Items { get; }
  }
}
