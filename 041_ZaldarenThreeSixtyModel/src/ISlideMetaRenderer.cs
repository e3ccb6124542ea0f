using System.IO;


namespace Zaldaren.ThreeSixty.Model
{
  /// <summary>
  /// Represents a renderer for slide metas
  /// </summary>
  public interface ISlideMetaRenderer
  {
    /// <summary>
    /// Renders a thumbnail
    /// </summary>
    /// <param name="templateId">The template ID</param>
    /// <param name="slideId">The slide ID</param>
    /// <returns>The stream of image</returns>
    Stream Render(string templateId, string slideId);
  }
}
