using System.IO;



namespace Zaldaren.ThreeSixty.Model
{
  /// <summary>
  /// Represents a photographic character image renderer
  /// </summary>
  public interface IPhotographicCharacterRenderer
  {
    /// <summary>
    /// Renders an image.
    /// </summary>
    /// <param name="characterId">The character ID</param>
    /// <param name="poseId">The pose ID</param>
    /// <param name="cropType">The crop type</param>
    /// <returns>
    /// The image stream
    /// </returns>
    Stream Render(string characterId, string poseId, CropType cropType);

    /// <summary>
    /// Renders a thumbnail.
    /// </summary>
    /// <param name="characterId">The character ID</param>
    /// <param name="poseId">The pose ID</param>
    /// <param name="cropType">The crop type</param>
    /// <returns>
    /// The image stream
    /// </returns>
    Stream RenderThumbnail(string characterId, string poseId, CropType cropType);
  }
}
