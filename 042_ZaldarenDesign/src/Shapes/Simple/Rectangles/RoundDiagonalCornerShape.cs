/*
 * Defines the round-diagonal-corner rectangle, a DoubleCornerRectangleShape with its own XML name,
 * localized default name, icon and layer type. It selects the RoundDiagonalCorner renderer type
 * and reports false from EmfVectored.
 */
using System;
using System.Runtime.Serialization;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Resources;
using Zaldaren.Design.Properties;
using System.Xml.Linq;

namespace Zaldaren.Design.Shapes.Simple.Rectangles;

[Serializable]
public sealed class RoundDiagonalCornerShape :
  DoubleCornerRectangleShape
{
  /// <summary>
  /// Same XML name as the renderer's LocalName.
  /// </summary>
  public const string LocalName = "roundDiagCorner";

  protected override XName XName
  {
    get
    {
      return LocalName;
    }
  }

  public override void Initialize(ISlideBase slide)
  {
    base.Initialize(slide);

    // Assigned after base initialization, so the shape starts with this variant's localized name.
    this.name = this.DefaultTypeName;
  }

  protected override string DefaultTypeName
  {
    get { return Zaldaren.Design.Properties.Resources.RoundDiagonalCorner; }
  }

  public RoundDiagonalCornerShape()
    : base()
  {
  }

  public RoundDiagonalCornerShape(RoundDiagonalCornerShape other, CopyOptions copyOptions)
    : base(other, copyOptions)
  {
  }

  public RoundDiagonalCornerShape(XElement xelement, IXContext context)
    : base(xelement, context)
  {
  }

  RoundDiagonalCornerShape(SerializationInfo info, StreamingContext context)
    : base(info, context)
  {
  }

  protected override StockImages TimeLayerIconType
  {
    get { return StockImages.RoundDiagonalCornerRectangleShape; }
  }

  public override ShapeGroup ShapeGroup
  {
    get { return ShapeGroup.Rectangle; }
  }

  protected override Type LayerType
  {
    get { return typeof(RoundDiagonalCornerShapeLayer); }
  }

  public override ShapeRendererType ShapeRendererType
  {
    get
    {
      return ShapeRendererType.RoundDiagonalCorner;
    }
  }

  protected override bool EmfVectored(IShapeStateInfo shapeState)
  {
    // Answers false whatever shapeState holds.
    return false;
  }
}
