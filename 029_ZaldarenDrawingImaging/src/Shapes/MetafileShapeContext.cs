/*
 * Holds the mutable drawing state kept while metafile records are processed: a font table, a
 * fixed-size object table, the current colors, transform, text alignment, position, path, bounds
 * and the selected pen and brush. Every property except the two tables can be replaced.
 */
using Zaldaren.Drawing.Imaging.Shapes.Model;
using Zaldaren.Model.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;

namespace Zaldaren.Drawing.Imaging.Shapes;

public class MetafileShapeContext : IMetafileContext
{
    /// <summary>
    /// This is the length of EmfObjectTable, so valid slots are 0 to 63, and the array is never
    /// reallocated.
    /// </summary>
    public const int ObjectTableSize = 64;

    public IDictionary<uint, IFontRecordKey> FontTable { get; }
    public uint FontIndex { get; set; }
    public Color BackColor { get; set; }
    public Color ForeColor { get; set; }
    public Color LineColor { get; set; }
    public object?[] EmfObjectTable { get; } = new object?[ObjectTableSize];
    public Matrix Matrix { get; set; }
    public TextAlignMode TextAlign { get; set; }
    public Point DrawLocation { get; set; }
    public GraphicsPath? CurrentPath { get; set; }
    public Rectangle Bounds { get; set; }
    public Rectangle CalculatedBounds { get; set; }
    public LineModel? SelectedPen { get; set; }
    public FillModel? SelectedBrush { get; set; }

    public MetafileShapeContext()
    {
        FontTable = new SortedDictionary<uint, IFontRecordKey>();
        FontIndex = 1;
        BackColor = Color.White;
        ForeColor = Color.Black;
        LineColor = Color.Empty;
        DrawLocation = Point.Empty;
        Matrix = new();
    }
}
