/*
 * Top-size counterpart of BevelBottomSizeModel under schema "topSz". It wraps a SizeF, accepts one
 * through implicit conversion or FromSizeF, and clones as its own type.
 */
using System;
using System.Drawing;
using Zaldaren.DataModel.SimpleModels;

namespace Zaldaren.DataModel.Design.Appearance.Format3D
{
  [Schema("topSz")]
  public sealed class BevelTopSizeModel : SizeFModel
  {
    public BevelTopSizeModel()
    {
    }

    public BevelTopSizeModel(SizeF value) : base(value)
    {
    }

    public static implicit operator BevelTopSizeModel(SizeF value) =>
      FromSizeF(value);

    public static BevelTopSizeModel FromSizeF(SizeF value) =>
      new BevelTopSizeModel(value);

    protected override ModelElement CloneModel(Boolean deep) =>
      CloneModel<BevelTopSizeModel>(deep);
  }
}
