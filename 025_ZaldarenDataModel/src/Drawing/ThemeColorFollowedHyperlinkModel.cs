/*
 * Theme color slot for followed hyperlinks, tag folHlink. A new instance starts with
 * Defaults.FollowedHyperlinkColor in its sRGB child.
 */
namespace Zaldaren.DataModel.Drawing;

[Schema("folHlink")]
public sealed class ThemeColorFollowedHyperlinkModel : ThemeColorListItemModel
{
    public ThemeColorFollowedHyperlinkModel()
    {
        SrgbColor.Color = Defaults.FollowedHyperlinkColor;
    }

    protected override ModelElement CloneModel(bool deep)
    {
        return CloneModel<ThemeColorFollowedHyperlinkModel>(deep);
    }
}
