using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Drawing.Imaging.Shapes.Model;

/// <summary>
/// What parsing a metafile gives: shapes, image objects and errors, each keyed by the index of
/// the record that produced it.
/// </summary>
public class ModelShapes
{
    public SortedDictionary<int, ShapeBase> BasicShapes { get; } = new();

    public SortedDictionary<int, ImageModel> Images { get; } = new();

    public SortedDictionary<int, ErrorModel> Errors { get; } = new();

    /// <summary>
    /// One past the highest record index that gave a shape, an image or an error (0 when none).
    /// </summary>
    public int MaxIndex => BasicShapes.Keys.Concat(Images.Keys).Concat(Errors.Keys).DefaultIfEmpty(-1).Max() + 1;
}
