/*
 * Theme color slot for incorrect-answer feedback, tag incorrect. It starts at
 * Defaults.IncorrectColor, the value ThemeColorListModel compares against to detect custom
 * feedback colors.
 */
namespace Zaldaren.DataModel.Drawing;

[Schema("incorrect")]
public sealed class ThemeColorIncorrectModel : ThemeColorListItemModel
{
    public ThemeColorIncorrectModel()
    {
        SrgbColor.Color = Defaults.IncorrectColor;
    }

    protected override ModelElement CloneModel(bool deep)
    {
        return CloneModel<ThemeColorIncorrectModel>(deep);
    }
}
