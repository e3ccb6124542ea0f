/*
 * Theme color list item tagged "accent3" whose constructor sets the inherited SrgbColor to
 * Defaults.Accent3Color; CloneModel keeps its own type.
 */
namespace Zaldaren.DataModel.Drawing
{
    [Schema("accent3")]
    public sealed class ThemeColorAccent3Model : ThemeColorListItemModel
    {
        public ThemeColorAccent3Model()
        {
            SrgbColor.Color = Defaults.Accent3Color;
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ThemeColorAccent3Model>(deep);
        }
    }
}
