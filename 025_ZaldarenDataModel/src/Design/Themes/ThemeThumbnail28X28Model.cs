
/*
 * Image element for the small 28 by 28 theme thumbnail; ThemeModel serializes it inline only when
 * not writing to a file.
 */
namespace Zaldaren.DataModel.Design.Themes
{
    [Schema("thumbnail28x28")]
    public sealed class ThemeThumbnail28X28Model : ModelImageElement
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ThemeThumbnail28X28Model>(deep);
        }
    }
}
