/*
 * Reuses ThemeFontsModel under the "fontMapOvr" tag, adding only the tag and a clone that keeps
 * this type.
 */
using Zaldaren.DataModel.Design.Themes;

namespace Zaldaren.DataModel.Design.Shapes
{
    [SchemaAttribute("fontMapOvr")]
    public sealed class ShapeFontMapOverrideModel : ThemeFontsModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ShapeFontMapOverrideModel>(deep);
        }
    }
}
