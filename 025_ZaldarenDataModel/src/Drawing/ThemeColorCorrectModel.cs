/*
 * Theme color list item tagged "correct" whose constructor sets the inherited SrgbColor to
 * Defaults.CorrectColor; CloneModel keeps its own type.
 */
namespace Zaldaren.DataModel.Drawing
{
    [Schema("correct")]
    public sealed class ThemeColorCorrectModel : ThemeColorListItemModel
    {
        public ThemeColorCorrectModel()
        {
            SrgbColor.Color = Defaults.CorrectColor;
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ThemeColorCorrectModel>(deep);
        }
    }
}
