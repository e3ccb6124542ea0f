using Zaldaren.Drawing.Imaging;
using System.Drawing;

namespace Zaldaren.Design;

/// <summary>
/// Defines and object that is the source of links to follow. The source has text that hyperlinks
/// are associated with and the source paints itself.
/// </summary>
public interface IHyperlinkSource
{
    #region properties
    /// <summary>
    /// Text source that paints its own text within Bounds.
    /// </summary>
    RectangleF Bounds { get; }

    string Text { get; }

    IImageContext ImageContext { get; }
    #endregion

    #region methods
    void PaintText(PaintLayerEventArgs e);
    #endregion
}
