/*
 * Holds bevel settings for 3D formatting. Its two size children are stored and fetched by type
 * through SetElement and GetElement, and the top and bottom bevel types are the "top" and "bottom"
 * schema values.
 */
using System;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Appearance.Format3D
{
  [ChildElementInfo(typeof(BevelTopSizeModel))]
  [ChildElementInfo(typeof(BevelBottomSizeModel))]
  [Schema("bevel")]
  public sealed class BevelModel : ModelCompositeElement
  {
    public BevelModel()
    {
      // Starting sizes come from Format3DModel.Defaults.Bevel, where both are SizeF.Empty. The
      // XElement constructor skips this and leaves the children to base(element).
      TopSize = new BevelTopSizeModel(Format3DModel.Defaults.Bevel.TopSize);
      BottomSize = new BevelBottomSizeModel(Format3DModel.Defaults.Bevel.BottomSize);
    }

    public BevelModel(System.Xml.Linq.XElement element) : base(element)
    {
    }

    public BevelTopSizeModel TopSize
    {
      set { SetElement(value); }
      get { return GetElement<BevelTopSizeModel>(); }
    }

    public BevelBottomSizeModel BottomSize
    {
      set { SetElement(value); }
      get { return GetElement<BevelBottomSizeModel>(); }
    }

    [Schema("top")]
    public EnumValue<BevelType> Top { get; set; } = BevelType.Custom;

    [Schema("bottom")]
    public EnumValue<BevelType> Bottom { get; set; } = Enums.BevelType.None;

    protected override ModelElement CloneModel(Boolean deep) =>
      CloneModel<BevelModel>(deep);
  }
}
