/*
 * SizeFModel subclass under schema name "bottomSz", used as BevelModel's bottom size. The implicit
 * operator and FromSizeF both wrap a SizeF in a new instance, and cloning passes this concrete
 * type.
 */
using System;
using System.Drawing;
using Zaldaren.DataModel.SimpleModels;

namespace Zaldaren.DataModel.Design.Appearance.Format3D
{
  [Schema("bottomSz")]
  public sealed class BevelBottomSizeModel : SizeFModel
  {
    public BevelBottomSizeModel()
    {
    }

    public BevelBottomSizeModel(SizeF value) : base(value)
    {
    }

    public static implicit operator BevelBottomSizeModel(SizeF value) =>
      FromSizeF(value);

    public static BevelBottomSizeModel FromSizeF(SizeF value) =>
      new BevelBottomSizeModel(value);

    protected override ModelElement CloneModel(Boolean deep) =>
      CloneModel<BevelBottomSizeModel>(deep);
  }
}
