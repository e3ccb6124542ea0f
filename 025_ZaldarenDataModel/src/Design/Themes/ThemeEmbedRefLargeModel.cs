
/*
 * Text element "embedRefLg"; when its text is non-empty, ThemeModel loads the large theme
 * thumbnail image.
 */
namespace Zaldaren.DataModel.Design.Themes
{
    [Schema("embedRefLg")]
    public sealed class ThemeEmbedRefLargeModel : ModelLeafTextElement
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ThemeEmbedRefLargeModel>(deep);
        }
    }
}
