/*
 * Gradient fill with overlay blending under schema "gradOvrlyFill". It adds fill type, blend mode,
 * alpha, scale, reverse flag and vertical adjustment values. Reading is changed so that an element
 * without overlayFillType yields FillType.None.
 */
using System;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Appearance.Gradient
{
  [Schema("gradOvrlyFill")]
  public sealed class GradientOverlayModel : GradientFillModel
  {
    [Schema("overlayFillType")]
    public EnumValue<FillType> OverlayFillType { get; set; } = Enums.FillType.Default;

    [Schema("blendMode")]
    public EnumValue<BlendMode> BlendMode { get; set; } = Enums.BlendMode.Default;

    [Schema("alpha")]
    public SingleValue Alpha { get; set; } = -1f;

    [Schema("scale")]
    public SingleValue Scale { get; set; } = -1;

    [Schema("reverse")]
    public EnumValue<BoolState> Reverse { get; set; } = BoolState.Indeterminate;

    [Schema("adjustY")]
    public Int32Value AdjustY { get; set; } = int.MinValue;

    public GradientOverlayModel()
    {
    }

    public GradientOverlayModel(System.Xml.Linq.XElement element) : base(element)
    {
    }

    protected internal override void ReadXElement(System.Xml.Linq.XElement element, Zaldaren.Package.IModelWriterContext context = null)
    {
      // Runs after the base read so that None replaces whatever value the base read left. An
      // overlay built in code keeps FillType.Default.
      base.ReadXElement(element, context);

      // A missing overlayFillType attribute means "none".
      if (element.Attribute("overlayFillType") == null)
        OverlayFillType = Enums.FillType.None;
    }

    protected override ModelElement CloneModel(Boolean deep) =>
      CloneModel<GradientOverlayModel>(deep);
  }
}
