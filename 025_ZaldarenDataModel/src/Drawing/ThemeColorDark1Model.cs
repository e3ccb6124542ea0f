/*
 * Theme color list item tagged "dk1" whose constructor sets the inherited SrgbColor to
 * Defaults.Dark1Color; CloneModel keeps its own type.
 */
namespace Zaldaren.DataModel.Drawing
{
    [Schema("dk1")]
    public sealed class ThemeColorDark1Model : ThemeColorListItemModel
    {
        public ThemeColorDark1Model()
        {
            SrgbColor.Color = Defaults.Dark1Color;
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ThemeColorDark1Model>(deep);
        }
    }
}
