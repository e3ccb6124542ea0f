/*
 * Shared base of the gradient models. Center point, fill-to rectangle and stop list are child
 * elements fetched by type, while type, style, rotation flag and angle are schema values.
 */
using System;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Appearance.Gradient
{
  [ChildElementInfo(typeof(CenterPointModel))]
  [ChildElementInfo(typeof(FillToRectModel))]
  [ChildElementInfo(typeof(GradientStopsModel))]
  public abstract class GradientModel : ModelCompositeElement
  {
    public CenterPointModel CenterPoint
    {
      set { SetElement(value); }
      get { return GetElement<CenterPointModel>(); }
    }

    public FillToRectModel FillToRect
    {
      set { SetElement(value); }
      get { return GetElement<FillToRectModel>(); }
    }

    public GradientStopsModel Stops
    {
      set { SetElement(value); }
      get { return GetElement<GradientStopsModel>(); }
    }

    [Schema("type")]
    public EnumValue<GradientType> Type { get; set; } = GradientType.Default;

    [Schema("style")]
    public EnumValue<GradientStyle> Style { get; set; } = GradientStyle.Default;

    [Schema("rot")]
    public EnumValue<BoolState> RotateWithShape { get; set; } = BoolState.Indeterminate;

    /// <summary>
    /// Starts at float.MaxValue, the same starting value that TileModel treats as unset.
    /// </summary>
    [Schema("angle")]
    public SingleValue Angle { get; set; } = float.MaxValue;

    public GradientModel()
    {
      // Only gradients built in code get these defaults; the protected XElement constructor leaves
      // the children to base(element).
      CenterPoint = AppearanceModel.Defaults.Gradient.CenterPoint;
      FillToRect = AppearanceModel.Defaults.Gradient.FillToRect;
    }

    protected GradientModel(System.Xml.Linq.XElement element) : base(element)
    {
    }
  }
}
