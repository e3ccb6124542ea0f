/*
 * Gradient center point as a PointFModel under schema "centerPt". A PointF converts implicitly
 * through FromPointF into a new instance, and cloning passes this concrete type.
 */
using System;
using System.Drawing;
using Zaldaren.DataModel.SimpleModels;

namespace Zaldaren.DataModel.Design.Appearance.Gradient
{
  [Schema("centerPt")]
  public sealed class CenterPointModel : PointFModel
  {
    public CenterPointModel()
    {
    }

    public CenterPointModel(PointF value) : base(value)
    {
    }

    public static implicit operator CenterPointModel(PointF value) =>
      FromPointF(value);

    public static CenterPointModel FromPointF(PointF value) =>
      new CenterPointModel(value);

    protected override ModelElement CloneModel(Boolean deep) =>
      CloneModel<CenterPointModel>(deep);
  }
}
