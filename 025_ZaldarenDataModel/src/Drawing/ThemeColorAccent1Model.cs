/*
 * Theme color list item tagged "accent1" whose constructor sets the inherited SrgbColor to
 * Defaults.Accent1Color; CloneModel keeps its own type.
 */
namespace Zaldaren.DataModel.Drawing
{
    [Schema("accent1")]
    public sealed class ThemeColorAccent1Model : ThemeColorListItemModel
    {
        public ThemeColorAccent1Model()
        {
            SrgbColor.Color = Defaults.Accent1Color;
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ThemeColorAccent1Model>(deep);
        }
    }
}
