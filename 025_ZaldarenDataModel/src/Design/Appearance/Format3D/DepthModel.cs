/*
 * Depth of a 3D format: a theme color child and a "val" value starting at 0f. Unlike ContourModel,
 * the constructor assigns no color, so Color is whatever GetElement finds.
 */
using System;
using System.Drawing;
using Zaldaren.DataModel.Drawing;
using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Appearance.Format3D
{
  [ChildElementInfo(typeof(ThemeColorModel))]
  [Schema("depth")]
  public sealed class DepthModel : ModelCompositeElement
  {
    private static class Defaults
    {
      public const Single Depth = 0f;
    }
    public DepthModel()
    {
    }

    public ThemeColorModel Color
    {
      set { SetElement(value); }
      get { return GetElement<ThemeColorModel>(); }
    }

    [Schema("val")]
    public SingleValue Value { get; set; } = 0f;

    protected override ModelElement CloneModel(Boolean deep) =>
      CloneModel<DepthModel>(deep);
  }
}
