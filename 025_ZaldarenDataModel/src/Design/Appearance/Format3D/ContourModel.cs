/*
 * Contour of a 3D format: a theme color child plus an "sz" size value that starts at 0.
 */
using System;
using System.Drawing;
using Zaldaren.DataModel.Drawing;
using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Appearance.Format3D
{
  [ChildElementInfo(typeof(ThemeColorModel))]
  [Schema("contour")]
  public sealed class ContourModel : ModelCompositeElement
  {
    private static class Defaults
    {
      public const Single Size = 0f;
    }
    public ContourModel()
    {
      // A new contour gets a black sRGB color wrapped in a ThemeColorModel, so Color is set
      // without reading any element.
      Color = new ThemeColorModel
      {
        SrgbColor = new SrgbColorModel { Color = System.Drawing.Color.Black }
      };
    }

    public ThemeColorModel Color
    {
      set { SetElement(value); }
      get { return GetElement<ThemeColorModel>(); }
    }

    [Schema("sz")]
    public SingleValue Size { get; set; } = 0;

    protected override ModelElement CloneModel(Boolean deep) =>
      CloneModel<ContourModel>(deep);
  }
}
