using System;
using System.Drawing;

namespace Zaldaren.Model.Text;

/// <summary>
/// A line (an underline or strikethrough bar) recorded from laid-out text for publishing, with the
/// id of what it belongs to, if any.
/// </summary>
[Serializable]
public sealed class LineRecord
{
    public LineRecord(Color color, RectangleF bounds, string refId = null)
    {
        Color = color;
        Bounds = bounds;
        RefId = refId;
    }

    public Color Color { get; }

    public RectangleF Bounds { get; }

    public string RefId { get; }
}
