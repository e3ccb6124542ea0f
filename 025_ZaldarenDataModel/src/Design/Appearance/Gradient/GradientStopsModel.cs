/*
 * List element "stops" whose items are GradientStopModel entries, declared through
 * ChildElementInfo; cloning passes this concrete type.
 */
using System;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Appearance.Gradient
{
  [ChildElementInfo(typeof(GradientStopModel))]
  [Schema("stops")]
  public sealed class GradientStopsModel : ModelListElement
  {
    protected override ModelElement CloneModel(Boolean deep) =>
      CloneModel<GradientStopsModel>(deep);
  }
}
