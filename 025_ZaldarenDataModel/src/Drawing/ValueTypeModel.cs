/*
 * Base for color adjustments that carry one integer val attribute, which defaults to 0.
 */
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Drawing;

public abstract class ValueTypeModel : ThemeColorElementModel
{
    [Schema("val")]
    public Int32Value Value { get; set; } = 0;
}
