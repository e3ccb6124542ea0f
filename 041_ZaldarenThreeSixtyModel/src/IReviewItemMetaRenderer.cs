using System.IO;


namespace Zaldaren.ThreeSixty.Model
{
  /// <summary>
  /// Represents a renderer for review item metas
  /// </summary>
  public interface IReviewItemMetaRenderer
  {
    /// <summary>
    /// Renders an image
    /// </summary>
    /// <param name="id">The review version ID</param>
    /// <returns>The stream of image</returns>
    Stream Render(string id);
  }
}
