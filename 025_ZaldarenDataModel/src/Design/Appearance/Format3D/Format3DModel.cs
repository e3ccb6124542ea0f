/*
 * Root of the 3D formatting model under schema "frmt3d". Bevel, contour and depth are child
 * elements set and read by type, while material, lighting and angle are schema values. The nested
 * Defaults class holds the starting values, and BevelModel's constructor reads its Defaults.Bevel
 * sizes from here.
 */
using System;
using System.Drawing;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Appearance.Format3D
{
  [ChildElementInfo(typeof(BevelModel))]
  [ChildElementInfo(typeof(ContourModel))]
  [ChildElementInfo(typeof(DepthModel))]
  [Schema("frmt3d")]
  public sealed class Format3DModel : ModelCompositeElement
  {
    /// <summary>
    /// These constants match the property initializers below (None, None, 0f). The bevel sizes are
    /// static readonly because SizeF is a struct and cannot be const.
    /// </summary>
    public static class Defaults
    {
      public const SurfaceMaterial Material = SurfaceMaterial.None;
      public const SurfaceLighting Lighting = SurfaceLighting.None;
      public const Single Angle = 0f;

      public static class Bevel
      {
        public const BevelType Top = BevelType.Custom;
        public const BevelType Bottom = BevelType.None;
        public static readonly SizeF TopSize = SizeF.Empty;
        public static readonly SizeF BottomSize = SizeF.Empty;
      }
    }
    public Format3DModel()
    {
    }

    /// <summary>
    /// Neither constructor creates Bevel, Contour or Depth; they come only from assignment or from
    /// base(element).
    /// </summary>
    public Format3DModel(System.Xml.Linq.XElement element) : base(element)
    {
    }

    public BevelModel Bevel
    {
      set { SetElement(value); }
      get { return GetElement<BevelModel>(); }
    }

    public ContourModel Contour
    {
      set { SetElement(value); }
      get { return GetElement<ContourModel>(); }
    }

    public DepthModel Depth
    {
      set { SetElement(value); }
      get { return GetElement<DepthModel>(); }
    }

    [Schema("material")]
    public EnumValue<SurfaceMaterial> Material { get; set; } = SurfaceMaterial.None;

    [Schema("lighting")]
    public EnumValue<SurfaceLighting> Lighting { get; set; } = SurfaceLighting.None;

    [Schema("angle")]
    public SingleValue Angle { get; set; } = 0f;

    protected override ModelElement CloneModel(Boolean deep) =>
      CloneModel<Format3DModel>(deep);
  }
}
