using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model.Text;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Player;
using System.Drawing;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia
{
    /// <summary>
    /// Turns marker theme and theme colors into HTML color strings for the marker player; an empty
    /// accent color falls back to the Accent2 theme color.
    /// </summary>
    public sealed class ThreeSixtyDegreeMediaMarkerColorService
    {
        internal const ThreeSixtyDegreeMediaMarkerTheme DefaultMarkerTheme = ThreeSixtyDegreeMediaMarkerTheme.Dark;
        internal const ThemeColorType DefaultAccentColorType = ThemeColorType.Accent2;
        internal const ThemeColorType DefaultHotspotColorType = ThemeColorType.Background;
        internal static readonly ThemeColor DefaultAccentColor = ThemeColor.FromTheme(DefaultAccentColorType);
        internal static readonly ThemeColor DefaultHotspotColor = ThemeColor.FromTheme(DefaultHotspotColorType);
        public const ThemeColorScheme DefaultColorScheme = ThemeColorScheme.Theme1;
        private const string DefaultNonAccentColor = "#FFFFFF";
        private const string LightThemeLabelColor = "#FFFFFF";
        private const string DarkThemeLabelColor = "#212121";
        private readonly IThemeColors currentThemeColors;

        internal ThreeSixtyDegreeMediaMarkerColorService(IThemeColors currentThemeColors)
        {
            this.currentThemeColors = currentThemeColors;
        }

        internal ThreeSixtyDegreeMediaMarkerColors MapColors(IThreeSixtyDegreeMediaMarker marker)
        {
            return MapColors(
                theme: marker.BackingSlide.ImageShape.MarkerTheme,
                accentColor: marker.AccentColor,
                themeInverted: marker.ThemeInverted,
                mediaAccentColor: marker.MediaAccentColor,
                useCustomMediaAccentColor: marker.UseCustomMediaAccentColor,
                panelButtonColor: marker.Button?.BackgroundColor ?? ThemeColor.Empty
            );
        }

        internal ThreeSixtyDegreeMediaMarkerColors MapColors(ThreeSixtyDegreeMediaMarkerTheme theme, ThemeColor accentColor, bool themeInverted, ThemeColor mediaAccentColor, bool useCustomMediaAccentColor, ThemeColor panelButtonColor)
        {
            if (accentColor.IsEmpty)
                accentColor = DefaultAccentColor;
            
            var themeMode = ResolveTheme(theme, themeInverted);
            var iconAccentColor = MapThemeColor(currentThemeColors, accentColor);
            // A null media accent color means the custom color is off.
            var mediaAccentColorMapped = useCustomMediaAccentColor ? MapThemeColor(currentThemeColors, mediaAccentColor) : null;
            // Label colors follow the unresolved theme, so ThemeInverted does not change them,
            // while the icon colors do change with it.
            var (panelLabelColor, panelLabelInvertedColor) = GetLabelColors(theme);

            // The icon colors swap with the resolved theme. With Light, the background is the
            // accent and the inverted background is white; with Dark it is the other way round.
            // Panel label colors are passed in swapped order, which gives Light a white label
            // background.
            return new ThreeSixtyDegreeMediaMarkerColors(
                markerBackgroundColorHtml: themeMode == ThreeSixtyDegreeMediaMarkerTheme.Light
                    ? iconAccentColor
                    : DefaultNonAccentColor,
                markerIconColorHtml: themeMode == ThreeSixtyDegreeMediaMarkerTheme.Light
                    ? DefaultNonAccentColor
                    : iconAccentColor,
                panelFillColorHtml: panelLabelInvertedColor,
                panelTextColorHtml: panelLabelColor,
                mediaAccentColorHtml: mediaAccentColorMapped,
                panelButtonColorHtml: MapThemeColor(currentThemeColors, panelButtonColor)
            );
        }

        internal static (string, string) GetLabelColors(ThreeSixtyDegreeMediaMarkerTheme theme)
        {
            var panelLabelColor = theme == ThreeSixtyDegreeMediaMarkerTheme.Light
                ? DarkThemeLabelColor
                : "#FFFFFF";
            var panelLabelInvertedColor = theme == ThreeSixtyDegreeMediaMarkerTheme.Light
                ? "#FFFFFF"
                : DarkThemeLabelColor;

            return (panelLabelColor, panelLabelInvertedColor);
        }

        public static Color GetPlayerAccentColor(IPlayerFrameData playerFrame)
        {
            return PlayerPromptCreator.GetTemplateColor(playerFrame, "base", "brandhighlight");
        }

        /// <summary>
        /// Inversion flips only between Dark and Light, so any other enum value comes back as Dark.
        /// </summary>
        private ThreeSixtyDegreeMediaMarkerTheme ResolveTheme(ThreeSixtyDegreeMediaMarkerTheme theme, bool themeInverted)
        {
            if (!themeInverted)
                return theme;

            return theme == ThreeSixtyDegreeMediaMarkerTheme.Dark
                ? ThreeSixtyDegreeMediaMarkerTheme.Light
                : ThreeSixtyDegreeMediaMarkerTheme.Dark;
        }

        /// <summary>
        /// Theme colors are always resolved against Theme1 and returned as an HTML string.
        /// </summary>
        private static string MapThemeColor(IThemeColors themeColors, ThemeColor themeColor)
        {
            return themeColor.ToColor(themeColors, DefaultColorScheme).ToHtml();
        }
    }
}
