/*
 * Theme color list item tagged "control1" whose constructor sets the inherited SrgbColor to
 * Defaults.Control1Color; CloneModel passes its own type along.
 */
namespace Zaldaren.DataModel.Drawing
{
    [Schema("control1")]
    public sealed class ThemeColorControl1Model : ThemeColorListItemModel
    {
        public ThemeColorControl1Model()
        {
            SrgbColor.Color = Defaults.Control1Color;
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ThemeColorControl1Model>(deep);
        }
    }
}
