/*
 * Reuses the general appearance model under "btnBg", so a button background serializes and clones
 * as its own element type.
 */
using Zaldaren.DataModel.Design.Appearance;

namespace Zaldaren.DataModel.Design.Shapes.Simple.Buttons
{
    [SchemaAttribute("btnBg")]
    public sealed class ButtonBackgroundAppearanceModel : AppearanceModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<ButtonBackgroundAppearanceModel>(deep);
        }
    }
}
