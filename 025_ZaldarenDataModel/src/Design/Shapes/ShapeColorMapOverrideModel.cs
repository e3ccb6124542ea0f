/*
 * Reuses ThemeColorListModel under the "clrMapOvr" tag, adding nothing beyond the tag and a
 * same-type clone.
 */
using Zaldaren.DataModel.Drawing;

namespace Zaldaren.DataModel.Design.Shapes
{
    [SchemaAttribute("clrMapOvr")]
    public sealed class ShapeColorMapOverrideModel : ThemeColorListModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ShapeColorMapOverrideModel>(deep);
        }
    }
}
