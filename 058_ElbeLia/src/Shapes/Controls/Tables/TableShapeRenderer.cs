/*
 * Table shape renderer, serialized under its own element name, whose constructors forward to the
 * base class for creation, XML loading, copying and binary deserialization. It reports no handle
 * points, its hit test is always false, and handle positioning does nothing. Appearance painting
 * calls a selection painter with an empty body.
 */
using Zaldaren;
using Zaldaren.Windows.Forms;
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using System.Xml.Serialization;
using Zaldaren.Design;
using Zaldaren.Design.Shapes.Simple;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;

namespace ElbeLia.Shapes.Controls.Tables;

[Serializable]
[XmlRoot("tableshaperenderer")]
internal sealed class TableShapeRenderer : DrawingShapeRenderer
{
  public const string LocalName = "tableShapeRenderer";

  protected override XName XName => LocalName;

  public TableShapeRenderer()
  {
  }

  public TableShapeRenderer(ITableShape shape) : base(shape)
  {
  }

  public TableShapeRenderer(XElement xelement, IXContext context) : base(xelement, context)
  {
  }

  public TableShapeRenderer(TableShapeRenderer other, CopyOptions copyOptions) : base(other, copyOptions)
  {
  }

  public TableShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context)
  {
  }

  public override void OnPaintAppearance(PaintLayerEventArgs e)
  {
    // The event args are cast to PaintLayeredEventArgs, so any other args type throws
    // InvalidCastException.
    PaintSelectionRegions(((PaintLayeredEventArgs)e).Graphics);
  }

  protected override void SetHandlePos(RectangleF r, PointF p)
  {
  }

  protected override bool HandleContains(int x, int y)
  {
    return false;
  }

  public override PointF[] GetHandlePoints(RectangleF r)
  {
    // No handle points are returned for any bounds.
    return [];
  }

  private void PaintSelectionRegions(Graphics graphics)
  {
  }
}
