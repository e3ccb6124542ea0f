/*
 * Theme color list item tagged "accent5" whose constructor sets the inherited SrgbColor to
 * Defaults.Accent5Color; CloneModel keeps its own type.
 */
namespace Zaldaren.DataModel.Drawing
{
    [Schema("accent5")]
    public sealed class ThemeColorAccent5Model : ThemeColorListItemModel
    {
        public ThemeColorAccent5Model()
        {
            SrgbColor.Color = Defaults.Accent5Color;
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ThemeColorAccent5Model>(deep);
        }
    }
}
