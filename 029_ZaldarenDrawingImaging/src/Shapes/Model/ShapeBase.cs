namespace Zaldaren.Drawing.Imaging.Shapes.Model;

/// <summary>
/// A shape converted from metafile records, with the border and fill the records gave it.
/// </summary>
public abstract class ShapeBase
{
    public LineModel? Border { get; set; }

    public FillModel? Fill { get; set; }
}
