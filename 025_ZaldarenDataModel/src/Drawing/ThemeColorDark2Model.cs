/*
 * Theme color list item tagged "dk2" whose constructor sets the inherited SrgbColor to
 * Defaults.Dark2Color; CloneModel keeps its own type.
 */
namespace Zaldaren.DataModel.Drawing
{
    [Schema("dk2")]
    public sealed class ThemeColorDark2Model : ThemeColorListItemModel
    {
        public ThemeColorDark2Model()
        {
            SrgbColor.Color = Defaults.Dark2Color;
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ThemeColorDark2Model>(deep);
        }
    }
}
