using System;
using System.Drawing;

namespace Zaldaren.Model.Text;

/// <summary>
/// A filled rectangle (a highlight or a bar) recorded from laid-out text for publishing, with the
/// id of what it belongs to, if any.
/// </summary>
[Serializable]
public sealed class RectangleRecord
{
    public RectangleRecord(Color color, RectangleF bounds, string refId = null)
    {
        Color = color;
        Bounds = bounds;
        RefId = refId;
    }

    public Color Color { get; }

    public RectangleF Bounds { get; }

    public string RefId { get; }
}
