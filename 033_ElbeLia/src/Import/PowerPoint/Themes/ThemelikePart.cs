/*
 * Resolves the theme that applies to a slide, slide layout, slide master or notes slide, and
 * merges it with any theme override. Each entry point finds a theme part and an override part, and
 * returns null when it finds neither. Otherwise both go to one merge step. That step takes each of
 * the format, color and font schemes from the override when the override defines it, and from the
 * theme otherwise.
 */
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Drawing;
using System;

namespace ElbeLia.Import.PowerPoint.Themes;

internal sealed class ThemelikePart {
    public static ThemelikePart FromThemePart(ThemePart themePart) {
        if(themePart == null) {
            throw new ArgumentNullException(nameof(themePart));
        }

        // Without an override part, every scheme comes straight from the theme.
        return FromThemeAndOverrideParts(themePart, null);
    }

    public static ThemelikePart FromSlidelikePart(Slides.SlidelikePart slidelikePart) {
        if(slidelikePart == null) {
            throw new ArgumentNullException(nameof(slidelikePart));
        }

        ThemePart themePart = null;
        ThemeOverridePart themeOverridePart = null;

        // A slide takes its theme from its layout's master, and its override from the slide
        // itself, or else from its layout.
        if(slidelikePart.IsSlidePart) {
            themePart = slidelikePart.AsSlidePart.SlideLayoutPart?.SlideMasterPart?.ThemePart;
            themeOverridePart = slidelikePart.AsSlidePart.ThemeOverridePart ?? slidelikePart.AsSlidePart.SlideLayoutPart?.ThemeOverridePart;
        } else if(slidelikePart.IsSlideLayoutPart) {
            themePart = slidelikePart.AsSlideLayoutPart.SlideMasterPart?.ThemePart;
            themeOverridePart = slidelikePart.AsSlideLayoutPart.ThemeOverridePart;
        } else if(slidelikePart.IsSlideMasterPart) {
            // A master's theme is used without any override.
            themePart = slidelikePart.AsSlideMasterPart.ThemePart;
        } else {
            // An unknown part kind leaves both parts null, so after logging the method returns
            // null.
            PowerPointImportLog.AssertFail("Invalid SlidelikePart");
        }

        if(themePart != null || themeOverridePart != null) {
            return FromThemeAndOverrideParts(themePart, themeOverridePart);
        }

        return null;
    }

    public static ThemelikePart FromNotesMasterPart(NotesMasterPart notesMasterPart, NotesSlidePart notesSlidePart) {
        if(notesMasterPart == null) {
            throw new ArgumentNullException(nameof(notesMasterPart));
        }

        if(notesSlidePart == null) {
            throw new ArgumentNullException(nameof(notesSlidePart));
        }

        // The theme comes from the notes master and the override from the notes slide.
        ThemePart themePart = notesMasterPart.ThemePart;
        ThemeOverridePart themeOverridePart = notesSlidePart.ThemeOverridePart;

        if(themePart != null || themeOverridePart != null) {
            return FromThemeAndOverrideParts(themePart, themeOverridePart);
        }

        return null;
    }

    private static ThemelikePart FromThemeAndOverrideParts(ThemePart themePart, ThemeOverridePart themeOverridePart) {
        ThemeElements themeElements = themePart?.Theme.ThemeElements;
        ThemeOverride themeOverride = themeOverridePart?.ThemeOverride;

        ThemePart newThemePart = themePart;
        ThemeOverridePart newThemeOverridePart = themeOverridePart;
        // Each scheme is chosen on its own. For example, an override holding only a color scheme
        // yields that color scheme together with the theme's format and font schemes.
        FormatScheme newFormatScheme = themeOverride?.FormatScheme ?? themeElements?.FormatScheme;
        DocumentFormat.OpenXml.Drawing.ColorScheme newColorScheme = themeOverride?.ColorScheme ?? themeElements?.ColorScheme;
        FontScheme newFontScheme = themeOverride?.FontScheme ?? themeElements?.FontScheme;

        return new ThemelikePart(newThemePart, newThemeOverridePart, newFormatScheme, newColorScheme, newFontScheme);
    }

    private ThemelikePart(ThemePart themePart, ThemeOverridePart themeOverridePart, FormatScheme formatScheme, DocumentFormat.OpenXml.Drawing.ColorScheme colorScheme, FontScheme fontScheme) {
        // A missing theme part is logged but not fatal. The object is still built, so ThemePart
        // may be null while the schemes come from the override.
        if(themePart == null) {
            PowerPointImportLog.AssertFail("No theme part specified");
        }

        ThemePart = themePart;
        ThemeOverridePart = themeOverridePart;
        FormatScheme = formatScheme;
        ColorScheme = colorScheme;
        FontScheme = fontScheme;
    }

    public ThemePart ThemePart { get; }

    public ThemeOverridePart ThemeOverridePart { get; }

    public DocumentFormat.OpenXml.Drawing.ColorScheme ColorScheme { get; }

    public FontScheme FontScheme { get; }

    public FormatScheme FormatScheme { get; }
}
