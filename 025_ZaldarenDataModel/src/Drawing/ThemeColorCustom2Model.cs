/*
 * Theme color list item tagged "custom2" whose constructor sets the inherited SrgbColor to
 * Defaults.Custom2Color; CloneModel keeps its own type.
 */
namespace Zaldaren.DataModel.Drawing
{
    [Schema("custom2")]
    public sealed class ThemeColorCustom2Model : ThemeColorListItemModel
    {
        public ThemeColorCustom2Model()
        {
            SrgbColor.Color = Defaults.Custom2Color;
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ThemeColorCustom2Model>(deep);
        }
    }
}
