/*
 * Theme color list item tagged "accent6" whose constructor sets the inherited SrgbColor to
 * Defaults.Accent6Color; CloneModel keeps its own type.
 */
namespace Zaldaren.DataModel.Drawing
{
    [Schema("accent6")]
    public sealed class ThemeColorAccent6Model : ThemeColorListItemModel
    {
        public ThemeColorAccent6Model()
        {
            SrgbColor.Color = Defaults.Accent6Color;
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ThemeColorAccent6Model>(deep);
        }
    }
}
