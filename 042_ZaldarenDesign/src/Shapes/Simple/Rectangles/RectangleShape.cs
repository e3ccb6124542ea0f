/*
 * Defines the basic rectangle shape. On Initialize it names itself with its localized type name,
 * and it reports the rectangle icon and shape group. It supports rounded corners and maps to
 * RectangleShapeLayer for its layer.
 */
using System;
using System.Runtime.Serialization;
using Zaldaren.Runtime.Serialization;
using System.Drawing.Drawing2D;
using Zaldaren.Resources;
using Zaldaren.Design.Properties;
using System.Xml.Linq;

namespace Zaldaren.Design.Shapes.Simple.Rectangles;

/// <summary>
/// The fundamental drawing shape.
/// </summary>
[Serializable]
public class RectangleShape :
  DrawingShape,
  INeedChangeShapeReset
{
  public const string LocalName = "rect";

  protected override XName XName
  {
    get
    {
      return LocalName;
    }
  }

  public override string PluralTriggerDescription
  {
    get { return Zaldaren.Design.Properties.Resources.TheRectangles; }
  }

  protected override string DefaultTypeName
  {
    get { return Zaldaren.Design.Properties.Resources.Rectangle; }
  }

  public override bool SupportsRoundedCorners
  {
    get
    {
      return true;
    }
  }

  public override void Initialize(ISlideBase slide)
  {
    base.Initialize(slide);

    // Assigned after base initialization, so this name replaces any name base.Initialize sets.
    this.name = this.DefaultTypeName;
  }

  public void ChangeShapeReset()
  {
    // Clearing the setting removes per-shape rounding; RoundedCornersShapeRenderer falls back to
    // the base path when RoundedCorners is null.
    this.RoundedCorners = null;
  }

  public RectangleShape()
    : base()
  {
  }

  public RectangleShape(RectangleShape other, CopyOptions copyOptions)
    : base(other, copyOptions)
  {
  }

  public RectangleShape(XElement xelement, IXContext context)
    : base(xelement, context)
  {
  }

  protected RectangleShape(SerializationInfo info, StreamingContext context)
    : base(info, context)
  {
  }

  protected override StockImages TimeLayerIconType
  {
    get { return StockImages.RectangleShape; }
  }

  public override ShapeGroup ShapeGroup
  {
    get { return ShapeGroup.Rectangle; }
  }

  protected override Type LayerType
  {
    get { return typeof(RectangleShapeLayer); }
  }
}
