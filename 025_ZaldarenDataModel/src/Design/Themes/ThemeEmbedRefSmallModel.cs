
/*
 * Text element "embedRefSm"; when its text is non-empty, ThemeModel loads the small theme
 * thumbnail image.
 */
namespace Zaldaren.DataModel.Design.Themes
{
    [Schema("embedRefSm")]
    public sealed class ThemeEmbedRefSmallModel : ModelLeafTextElement
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ThemeEmbedRefSmallModel>(deep);
        }
    }
}
