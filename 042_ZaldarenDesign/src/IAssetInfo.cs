using System.Drawing;
namespace Zaldaren.Design;

public interface IAssetInfo
{
    /// <summary>
    /// The size that ResetToOriginalSize reverts to.
    /// </summary>
    Size OriginalSize { get; }

    /// <summary>
    /// Reverts the width and height to the original size.
    /// </summary>
    void ResetToOriginalSize();
}
