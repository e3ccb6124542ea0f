/*
 * Arrow at a line's end, under schema "end", mirroring ArrowBeginModel. Its constructor reassigns
 * the base class's Default type and size.
 */
using System;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Appearance.LineStyle
{
  [Schema("end")]
  public sealed class ArrowEndModel : ArrowBaseModel
  {
    public ArrowEndModel()
    {
      Type = Enums.ArrowType.Default;
      Size = Enums.ArrowSize.Default;
    }

    protected override ModelElement CloneModel(Boolean deep) =>
      CloneModel<ArrowEndModel>(deep);
  }
}
