/*
 * Theme color slot for hyperlinks, tag hlink. The constructor writes Defaults.HyperlinkColor into
 * its sRGB child.
 */
namespace Zaldaren.DataModel.Drawing;

[Schema("hlink")]
public sealed class ThemeColorHyperlinkModel : ThemeColorListItemModel
{
    public ThemeColorHyperlinkModel()
    {
        SrgbColor.Color = Defaults.HyperlinkColor;
    }

    protected override ModelElement CloneModel(bool deep)
    {
        return CloneModel<ThemeColorHyperlinkModel>(deep);
    }
}
