using System.Collections.Generic;
using System.IO;



namespace Zaldaren.ThreeSixty.Model
{
  /// <summary>
  /// Represents deserializer for photographic character poses
  /// </summary>
  public interface IPhotographicCharacterPoseDeserializer
  {
    /// <summary>
    /// Deserializes character poses
    /// </summary>
    /// <param name="stream">The stream</param>
    /// <returns>The poses</returns>
    IEnumerable<IPhotographicCharacterPose> Deserialize(Stream stream);
  }
}
