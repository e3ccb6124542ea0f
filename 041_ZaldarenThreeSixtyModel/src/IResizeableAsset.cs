using System.Drawing;


namespace Zaldaren.ThreeSixty.Model
{
  /// <summary>
  /// Represents an asset that is resizable
  /// </summary>
  public interface IResizeableAsset : IAsset
  {
    /// <summary>
    /// Gets the source
    /// </summary>
    /// <value>
    /// The source
    /// </value>
    IDownloadableAsset Source { get; }

    /// <summary>
    /// Gets the maximum size
    /// </summary>
    /// <value>
    /// The maximum size
    /// </value>
    Size MaximumSize { get; }
  }
}
