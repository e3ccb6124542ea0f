/*
 * Theme color list item tagged "accent4" whose constructor sets the inherited SrgbColor to
 * Defaults.Accent4Color; CloneModel keeps its own type.
 */
namespace Zaldaren.DataModel.Drawing
{
    [Schema("accent4")]
    public sealed class ThemeColorAccent4Model : ThemeColorListItemModel
    {
        public ThemeColorAccent4Model()
        {
            SrgbColor.Color = Defaults.Accent4Color;
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ThemeColorAccent4Model>(deep);
        }
    }
}
