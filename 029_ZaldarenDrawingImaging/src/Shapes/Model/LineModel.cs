namespace Zaldaren.Drawing.Imaging.Shapes.Model;

/// <summary>
/// The border of a converted shape (or a pen in the metafile's object table).
/// </summary>
public class LineModel
{
    public LineType Type { get; set; }

    public DashType DashType { get; set; }

    public JoinType JoinType { get; set; }

    public CapType CapType { get; set; }

    public FillModel? Fill { get; set; }

    /// <summary>In inches when <see cref="WidthUnitIsInches"/>, else in the metafile's units.</summary>
    public float Width { get; set; }

    public bool WidthUnitIsInches { get; set; }

    public ArrowType BeginArrowType { get; set; }

    public ArrowSize BeginArrowSize { get; set; }

    public ArrowType EndArrowType { get; set; }

    public ArrowSize EndArrowSize { get; set; }
}
