/*
 * Gradient fill-to rectangle as a RectangleModel under schema "fillRect". It is built from an
 * integer Rectangle directly, through FromRectangle or by implicit conversion, and cloning passes
 * this concrete type.
 */
using System;
using System.Drawing;
using Zaldaren.DataModel.SimpleModels;

namespace Zaldaren.DataModel.Design.Appearance.Gradient
{
  [Schema("fillRect")]
  public sealed class FillToRectModel : RectangleModel
  {
    public FillToRectModel()
    {
    }

    public FillToRectModel(Rectangle value) : base(value)
    {
    }

    public static implicit operator FillToRectModel(Rectangle value) =>
      FromRectangle(value);

    public static FillToRectModel FromRectangle(Rectangle value) =>
      new FillToRectModel(value);

    protected override ModelElement CloneModel(Boolean deep) =>
      CloneModel<FillToRectModel>(deep);
  }
}
