/*
 * Arrow at a line's start, under schema "begin". The constructor sets Type and Size to the same
 * Default values the base initializers already give.
 */
using System;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Appearance.LineStyle
{
  [Schema("begin")]
  public sealed class ArrowBeginModel : ArrowBaseModel
  {
    public ArrowBeginModel()
    {
      Type = Enums.ArrowType.Default;
      Size = Enums.ArrowSize.Default;
    }

    protected override ModelElement CloneModel(Boolean deep)
    {
      return CloneModel<ArrowBeginModel>(deep);
    }
  }
}
