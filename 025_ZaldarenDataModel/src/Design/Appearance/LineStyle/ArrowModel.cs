/*
 * Pair of arrowheads for a line. Begin and end are child elements set and read by type, and
 * "scale" is a value starting at 1f.
 */
using System;
using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Appearance.LineStyle
{
  [ChildElementInfo(typeof(ArrowBeginModel))]
  [ChildElementInfo(typeof(ArrowEndModel))]
  [Schema("arrow")]
  public sealed class ArrowModel : ModelCompositeElement
  {
    /// <summary>
    /// Nothing in this class creates Begin or End.
    /// </summary>
    public ArrowBeginModel Begin
    {
      set { SetElement(value); }
      get { return GetElement<ArrowBeginModel>(); }
    }

    public ArrowEndModel End
    {
      set { SetElement(value); }
      get { return GetElement<ArrowEndModel>(); }
    }

    protected override ModelElement CloneModel(Boolean deep) =>
      CloneModel<ArrowModel>(deep);

    [Schema("scale")]
    public SingleValue Scale { get; set; } = 1f;
  }
}
