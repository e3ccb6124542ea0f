/*
 * Sealed gradient for lines under schema "gradLine", carrying every GradientModel child and value
 * with no additions.
 */
using System;

namespace Zaldaren.DataModel.Design.Appearance.Gradient
{
  [Schema("gradLine")]
  public sealed class GradientLineModel : GradientModel
  {
    public GradientLineModel()
    {
    }

    public GradientLineModel(System.Xml.Linq.XElement element) : base(element)
    {
    }

    protected override ModelElement CloneModel(Boolean deep) =>
      CloneModel<GradientLineModel>(deep);
  }
}
