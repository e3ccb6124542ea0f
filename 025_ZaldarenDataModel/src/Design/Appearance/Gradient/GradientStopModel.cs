/*
 * One gradient stop, a list item in GradientStopsModel. It has a theme color child fetched by type
 * and an integer "pos" position starting at 0.
 */
using System;
using Zaldaren.DataModel.Drawing;
using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Appearance.Gradient
{
  [ChildElementInfo(typeof(ThemeColorModel))]
  [Schema("stop")]
  public sealed class GradientStopModel : CollectionItemModel
  {
    public GradientStopModel()
    {
    }

    /// <summary>
    /// The constructor assigns no color.
    /// </summary>
    public ThemeColorModel Color
    {
      set { SetElement(value); }
      get { return GetElement<ThemeColorModel>(); }
    }

    [Schema("pos")]
    public Int32Value Position { get; set; } = 0;

    protected override ModelElement CloneModel(Boolean deep) =>
      CloneModel<GradientStopModel>(deep);
  }
}
