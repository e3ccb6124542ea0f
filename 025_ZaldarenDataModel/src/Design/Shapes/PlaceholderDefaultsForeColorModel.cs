/*
 * Theme color element tagged "foreClr", the type that PlaceholderDefaultsModel declares for its
 * foreground color child.
 */
using Zaldaren.DataModel.Drawing;

namespace Zaldaren.DataModel.Design.Shapes
{
    [SchemaAttribute("foreClr")]
    public sealed class PlaceholderDefaultsForeColorModel : ThemeColorModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<PlaceholderDefaultsForeColorModel>(deep);
        }
    }
}
