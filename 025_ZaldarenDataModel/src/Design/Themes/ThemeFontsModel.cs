/*
 * Theme font settings stored as attributes: a theme name that defaults to empty, and major and
 * minor font names that both default to DefaultFont.
 */
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Themes
{
    ///<summary>
    /// Theme fonts.
    ///</summary>
    [Schema("fonts")]
    public class ThemeFontsModel : ModelLeafElement
    {
        [Schema("name")]
        public StringValue Name { get; set; } = string.Empty;

        [Schema("major")]
        public StringValue MajorFontName { get; set; } = DefaultFont;

        [Schema("minor")]
        public StringValue MinorFontName { get; set; } = DefaultFont;

        public static string DefaultFont => "Open Sans";

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ThemeFontsModel>(deep);
        }
    }
}
