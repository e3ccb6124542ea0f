using System.Drawing;

namespace Zaldaren.Windows.Forms;

/// <summary>
/// How an import item is highlighted in one state (none, hover, selected): the highlight colour,
/// the part of the item it covers and the colour of the thumbnail's border.
/// </summary>
public sealed class ImportChildHighlightMode
{
    public ImportChildHighlightMode(Color color, ImportChildItemHighlightArea area, Color thumbnailBorderColor)
    {
        Color = color;
        Area = area;
        ThumbnailBorderColor = thumbnailBorderColor;
    }

    public Color Color { get; }

    public ImportChildItemHighlightArea Area { get; }

    public Color ThumbnailBorderColor { get; }
}
