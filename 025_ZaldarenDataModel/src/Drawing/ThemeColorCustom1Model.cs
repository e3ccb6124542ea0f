/*
 * Theme color list item tagged "custom1" whose constructor sets the inherited SrgbColor to
 * Defaults.Custom1Color; CloneModel keeps its own type.
 */
namespace Zaldaren.DataModel.Drawing
{
    [Schema("custom1")]
    public sealed class ThemeColorCustom1Model : ThemeColorListItemModel
    {
        public ThemeColorCustom1Model()
        {
            SrgbColor.Color = Defaults.Custom1Color;
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ThemeColorCustom1Model>(deep);
        }
    }
}
