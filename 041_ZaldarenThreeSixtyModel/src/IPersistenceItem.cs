namespace Zaldaren.ThreeSixty.Model
{
  /// <summary>
  /// Represents a persistence item
  /// </summary>
  public interface IPersistenceItem
  {
    /// <summary>
    /// Gets the path
    /// </summary>
    /// <value>
    /// The path
    /// </value>
    IPersistencePath Path { get; }
  }
}
