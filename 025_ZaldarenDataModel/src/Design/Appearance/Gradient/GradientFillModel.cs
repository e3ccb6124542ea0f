/*
 * Gradient fill under schema "gradFill" that adds nothing to GradientModel. It is unsealed, and
 * GradientOverlayModel derives from it.
 */
using System;

namespace Zaldaren.DataModel.Design.Appearance.Gradient
{
  [Schema("gradFill")]
  public class GradientFillModel : GradientModel
  {
    public GradientFillModel()
    {
    }

    public GradientFillModel(System.Xml.Linq.XElement element) : base(element)
    {
    }

    protected override ModelElement CloneModel(Boolean deep) =>
      CloneModel<GradientFillModel>(deep);
  }
}
