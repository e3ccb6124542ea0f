/*
 * Abstract leaf shared by both arrow ends: the arrow type under "type" and the size under "sz",
 * both starting at Default.
 */
using System;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Appearance.LineStyle
{
  public abstract class ArrowBaseModel : ModelLeafElement
  {
    [Schema("type")]
    public EnumValue<ArrowType> Type { get; set; } = ArrowType.Default;

    [Schema("sz")]
    public EnumValue<ArrowSize> Size { get; set; } = ArrowSize.Default;
  }
}
