using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Drawing.Imaging.Shapes.Records;

namespace Zaldaren.Drawing.Imaging.Shapes.Model;

/// <summary>
/// Records that could not be turned into shapes, kept to be played back as a picture over the
/// bounds of the source.
/// </summary>
public class MetafileImageModel : ShapeBase
{
    public List<MetafileRecord> Records { get; }

    public RectangleF SourceBounds { get; }

    public MetafileImageModel(List<MetafileRecord> records, RectangleF sourceBounds)
    {
        Records = records;
        SourceBounds = sourceBounds;
    }
}
