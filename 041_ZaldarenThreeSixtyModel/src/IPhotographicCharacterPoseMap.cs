namespace Zaldaren.ThreeSixty.Model
{
  /// <summary>
  /// Represents a pose map
  /// </summary>
  public interface IPhotographicCharacterPoseMap
  {
    /// <summary>
    /// Maps a pose ID.
    /// </summary>
    /// <param name="characterId">The character ID</param>
    /// <param name="poseId">The pose ID</param>
    /// <returns>The new pose ID</returns>
    string Map(string characterId, string poseId);
  }
}
