/*
 * Theme color list item tagged "accent2" whose constructor sets the inherited SrgbColor to
 * Defaults.Accent2Color; CloneModel keeps its own type.
 */
namespace Zaldaren.DataModel.Drawing
{
    [Schema("accent2")]
    public sealed class ThemeColorAccent2Model : ThemeColorListItemModel
    {
        public ThemeColorAccent2Model()
        {
            SrgbColor.Color = Defaults.Accent2Color;
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ThemeColorAccent2Model>(deep);
        }
    }
}
