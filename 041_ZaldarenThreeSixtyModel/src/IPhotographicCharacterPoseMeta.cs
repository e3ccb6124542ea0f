using System.Collections.Generic;


namespace Zaldaren.ThreeSixty.Model
{
  /// <summary>
  /// Represents a photographic character pose meta
  /// </summary>
  public interface IPhotographicCharacterPoseMeta
  {
    /// <summary>
    /// Gets the ID
    /// </summary>
    /// <value>The ID</value>
    string Id { get; }

    /// <summary>
    /// Gets the filter tags
    /// </summary>
    /// <value>The filter tags</value>
    IEnumerable<IFilterValueReference> Filters { get; }
  }
}
