/*
 * Builds the default text styles for marker panel elements: a title, a body, a text-field body
 * with a length limit from the caller, and a button label limited to 35 characters. Each style
 * sets a fixed size and weight, a theme font type, and a font family that ResolveFontFamily gets
 * from the supplied theme fonts, with "Open Sans" passed as the fallback. Titles use the heading
 * font at 20 and bold. All other elements use the body font with normal weight, at 13 for the
 * body, 12 for text fields and 14 for buttons. Every call returns a new object, so callers can
 * change the result freely.
 */
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model.Text;
using Zaldaren.Drawing.Theme;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia
{
    internal static class ThreeSixtyDegreeMediaMarkerTextFormatService
    {
        private const FontThemeType DefaultTitleFontThemeType = FontThemeType.Heading;
        private const FontThemeType DefaultBodyFontThemeType = FontThemeType.Body;
        private const string DefaultFontFamily = "Open Sans";
        private const string DefaultBodyFontWeight = "normal";
        private const string DefaultTitleFontWeight = "bold";
        private const float DefaultTitleFontSize = 20;
        private const float DefaultButtonFontSize = 14;
        private const float DefaultBodyFontSize = 13;
        private const float DefaultHintBodyFontSize = 12;
        /// <summary>
        /// Character limit for button labels; text-field bodies take their limit from the caller
        /// instead.
        /// </summary>
        private const int ButtonMaxChars = 35;

        internal static MarkerMessageDataPanelElement BuildPanelTitleElement(IThemeFonts themeFonts)
        {
            // The only style that uses the heading font type and bold weight.
            return new MarkerMessageDataPanelElement
            {
                Style = new MarkerMessageDataPanelStyle
                {
                    FontSize = DefaultTitleFontSize,
                    FontWeight = DefaultTitleFontWeight,
                    FontThemeType = DefaultTitleFontThemeType,
                    FontFamily = DefaultTitleFontThemeType.ResolveFontFamily(themeFonts, DefaultFontFamily)
                }
            };
        }

        internal static MarkerMessageDataPanelElement BuildPanelBodyElement(IThemeFonts themeFonts)
        {
            return new MarkerMessageDataPanelElement
            {
                Style = new MarkerMessageDataPanelStyle
                {
                    FontSize = DefaultBodyFontSize,
                    FontWeight = DefaultBodyFontWeight,
                    FontThemeType = DefaultBodyFontThemeType,
                    FontFamily = DefaultBodyFontThemeType.ResolveFontFamily(themeFonts, DefaultFontFamily)
                }
            };
        }

        /// <summary>
        /// maxChars is copied unchanged, and the style is the body style at the smaller hint size
        /// of 12.
        /// </summary>
        internal static MarkerMessageDataSimpleTextFieldBody BuildSimpleTextFieldBody(IThemeFonts themeFonts, int maxChars)
        {
            return new MarkerMessageDataSimpleTextFieldBody
            {
                MaxChars = maxChars,
                Style = new MarkerMessageDataPanelStyle
                {
                    FontSize = DefaultHintBodyFontSize,
                    FontWeight = DefaultBodyFontWeight,
                    FontThemeType = DefaultBodyFontThemeType,
                    FontFamily = DefaultBodyFontThemeType.ResolveFontFamily(themeFonts, DefaultFontFamily)
                }
            };
        }

        internal static MarkerMessageDataSimpleTextFieldBody BuildSimpleButtonBody(IThemeFonts themeFonts)
        {
            // Same weight and font type as the body, but at size 14 and with the fixed
            // 35-character limit.
            return new MarkerMessageDataSimpleTextFieldBody
            {
                MaxChars = ButtonMaxChars,
                Style = new MarkerMessageDataPanelStyle
                {
                    FontSize = DefaultButtonFontSize,
                    FontWeight = DefaultBodyFontWeight,
                    FontThemeType = DefaultBodyFontThemeType,
                    FontFamily = DefaultBodyFontThemeType.ResolveFontFamily(themeFonts, DefaultFontFamily)
                }
            };
        }
    }
}
