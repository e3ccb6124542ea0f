using System.Collections.Generic;


namespace Zaldaren.ThreeSixty.Model
{
  /// <summary>
  /// A path in the persistence store: its segments, outermost container first.
  /// </summary>
  public interface IPersistencePath : IEnumerable<string>
  {
  }
}
