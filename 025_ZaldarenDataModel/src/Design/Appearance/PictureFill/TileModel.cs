/*
 * Picture tiling settings under schema "tile": offsets, scales, alignment and mirroring. Each
 * starts at a marker value that CanAddAttribute treats as unset, so that attribute is left out
 * when writing.
 */
using System;
using System.Drawing.Drawing2D;
using Zaldaren.DataModel.Package;
using Zaldaren.DataModel.SimpleTypes;
using WrapMode = System.Drawing.Drawing2D.WrapMode;

namespace Zaldaren.DataModel.Design.Appearance.PictureFill
{
  [Schema("tile")]
  public sealed class TileModel : ModelLeafElement
  {
    [Schema("x")]
    public SingleValue TileX { get; set; } = float.MaxValue;

    [Schema("y")]
    public SingleValue TileY { get; set; } = float.MaxValue;

    [Schema("scaleX")]
    public SingleValue ScaleX { get; set; } = float.MaxValue;

    [Schema("scaleY")]
    public SingleValue ScaleY { get; set; } = float.MaxValue;

    [Schema("align")]
    public Int32Value Align { get; set; } = -1;

    [Schema("mirror")]
    public EnumValue<WrapMode> MirrorType { get; set; } = WrapMode.Clamp;

    /// <summary>
    /// Each named case returns true only when the value differs from its starting marker. For
    /// example, Align -1 gives false and Align 2 gives true. A MirrorType set to Clamp equals its
    /// marker, so it is not written either. All other properties fall back to the base rule.
    /// </summary>
    internal override bool CanAddAttribute(ElementPropertyCollection<SimpleType>.PropertyEntry attr, Zaldaren.Package.IModelWriter writer)
    {
      switch (attr.Property.PropertyName)
      {
        case nameof(TileX):
          return TileX != float.MaxValue;

        case nameof(TileY):
          return TileY != float.MaxValue;

        case nameof(ScaleX):
          return ScaleX != float.MaxValue;

        case nameof(ScaleY):
          return ScaleY != float.MaxValue;

        case nameof(Align):
          return Align != -1;

        case nameof(MirrorType):
          return MirrorType != WrapMode.Clamp;

        default:
          return base.CanAddAttribute(attr, writer);
      }
    }

    protected override ModelElement CloneModel(Boolean deep) =>
      CloneModel<TileModel>(deep);
  }
}
