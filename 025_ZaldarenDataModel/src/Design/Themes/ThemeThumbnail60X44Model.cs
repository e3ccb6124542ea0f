
/*
 * Image element for the large 60 by 44 theme thumbnail; ThemeModel serializes it inline only when
 * not writing to a file.
 */
namespace Zaldaren.DataModel.Design.Themes
{
    [Schema("thumbnail60x44")]
    public sealed class ThemeThumbnail60X44Model : ModelImageElement
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ThemeThumbnail60X44Model>(deep);
        }
    }
}
