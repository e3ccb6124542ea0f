/*
 * Turns the font faces that shapes use into names for a font-usage report, and finds the theme
 * fonts behind each shape, slide or usage. TryAddResolvedFontFace maps a placeholder face through
 * the shape's own text box mapping or through theme fonts reached via the shape's slide and
 * master. It then drops blank names, faces still left as placeholders, and whitelisted names
 * before adding the result to the caller's set. Theme fonts come from the master slide, and
 * persisted theme fonts take precedence where they are consulted. The remaining helpers classify
 * faces and pick a shape's default face.
 */
using Zaldaren.Design;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.Drawing.Theme;
using Zaldaren.Model.Text;
using Zaldaren.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElbeLia.FontUsage
{
    internal static class FontUsageShapeFontResolver
    {
        /// <summary>
        /// The caller owns the set, and a face already present is not added twice. For example,
        /// with a whitelist holding "Body", a resolved face "body" is skipped because whitelist
        /// matching ignores case.
        /// </summary>
        public static void TryAddResolvedFontFace(
            HashSet<string> fontFaces,
            IShape shape,
            string fontFace,
            IReadOnlyCollection<string> whitelistedFontFaces)
        {
            fontFace = ToUsageFontName(shape, fontFace);

            // A face that is still a placeholder after mapping could not be resolved, so it is
            // left out of the report rather than listed under its token.
            if (string.IsNullOrWhiteSpace(fontFace) ||
                IsPlaceholderFontFace(fontFace) ||
                IsWhitelistedFontFace(whitelistedFontFaces, fontFace))
            {
                return;
            }

            fontFaces.Add(fontFace);
        }

        /// <summary>
        /// Only the exact, case-sensitive tokens "+major" and "+minor" are mapped. For example,
        /// "+major" with MajorFontName "Head" returns ThemeFontNames.CreateHeadingFontName("Head").
        /// If the theme has no name for that slot, the token itself comes back, and any other face
        /// passes through unchanged.
        /// </summary>
        public static string? ToUsageFontName(string? fontFace, IThemeFonts? themeFonts)
        {
            if (string.IsNullOrWhiteSpace(fontFace)) return fontFace;

            if (StringComparer.Ordinal.Equals(fontFace, "+major"))
            {
                var majorFontName = themeFonts?.MajorFontName;
                return !string.IsNullOrWhiteSpace(majorFontName)
                    ? ThemeFontNames.CreateHeadingFontName(majorFontName)
                    : fontFace;
            }

            if (StringComparer.Ordinal.Equals(fontFace, "+minor"))
            {
                var minorFontName = themeFonts?.MinorFontName;
                return !string.IsNullOrWhiteSpace(minorFontName)
                    ? ThemeFontNames.CreateBodyFontName(minorFontName)
                    : fontFace;
            }

            return fontFace;
        }

        /// <summary>
        /// The shape's theme fonts win, and the usage's slide is consulted only when they are null.
        /// A null usage yields null.
        /// </summary>
        public static IThemeFonts? GetThemeFonts(FontUsage? usage)
            => GetThemeFonts(usage?.Shape) ?? GetThemeFonts(usage?.Slide);

        public static IThemeFonts? GetThemeFonts(IShape? shape)
        {
            // A marker shape is swapped for its backing slide's image shape, so the theme comes
            // from that shape's slide. A marker with no backing slide ends with a null shape and a
            // null result.
            if (shape is IThreeSixtyDegreeMediaMarker marker)
            {
                shape = marker.BackingSlide?.ImageShape;
            }

            return GetThemeFonts(shape?.Slide);
        }

        public static IThemeFonts? GetThemeFonts(ISlideBase? slide)
        {
            // A master uses its persisted theme fonts when they exist, and its live Fonts
            // otherwise.
            if (slide is IMasterSlide master)
            {
                return FontUsageMasterThemeFonts.GetPersistedThemeFonts(master) ?? master.Fonts;
            }

            // For an ordinary slide, only a master whose Role is "Feedback" checks persisted fonts
            // first; other masters give their Fonts directly. A slide without a master, or any
            // other slide kind, gives null.
            if (slide is ISlide zaldarenSlide && slide.MasterSlide != null)
            {
                return zaldarenSlide.MasterSlide.Role == "Feedback"
                    ? FontUsageMasterThemeFonts.GetPersistedThemeFonts(zaldarenSlide.MasterSlide) ?? zaldarenSlide.MasterSlide.Fonts
                    : zaldarenSlide.MasterSlide.Fonts;
            }

            return null;
        }

        public static bool ShouldIgnoreDocumentFontFaces(IShape shape)
            => shape is Zaldaren.Design.Shapes.IPlaceholder;

        public static string? GetDefaultFontFaceForUsage(IShape shape)
        {
            // A text box with a non-blank default name returns that name after placeholder
            // mapping. Any other shape, or a text box with a blank default, falls back to
            // ResolvedFontName.
            if (shape is Zaldaren.Design.Shapes.ITextBoxBase textBoxBase)
            {
                var defaultFontName = textBoxBase.GetDefaultFontName();
                if (!string.IsNullOrWhiteSpace(defaultFontName))
                {
                    // A name that is no placeholder comes back unchanged, so the caller still gets
                    // a value.
                    return textBoxBase.MapPlaceholderToFontName(defaultFontName);
                }
            }

            return shape.ResolvedFontName;
        }

        public static bool IsPlaceholderFontFace(string? fontFace)
            => TextStylePlaceholders.IsPlaceholder(fontFace);

        /// <summary>
        /// Null or empty faces are never theme-linked. Otherwise a face counts when it is a
        /// placeholder token or a name ThemeFontNames recognises as a theme font.
        /// </summary>
        public static bool IsThemeLinkedFontFace(string? fontFace)
            => !string.IsNullOrEmpty(fontFace)
               && (IsPlaceholderFontFace(fontFace) || ThemeFontNames.IsThemeFontName(fontFace));

        private static bool IsWhitelistedFontFace(
            IReadOnlyCollection<string> whitelistedFontFaces,
            string fontFace)
        {
            // A null or empty whitelist excludes nothing. Otherwise the face is matched without
            // regard to case.
            return whitelistedFontFaces != null
                && whitelistedFontFaces.Count != 0
                && whitelistedFontFaces.Contains(fontFace, StringComparer.OrdinalIgnoreCase);
        }

        private static string? ToUsageFontName(
            IShape shape,
            string fontFace)
        {
            if (string.IsNullOrWhiteSpace(fontFace)) return fontFace;

            // Non-placeholder faces pass through untouched. Text boxes resolve placeholders with
            // their own mapping, and other shapes go through the theme-token mapping using theme
            // fonts from the shape's slide.
            if (IsPlaceholderFontFace(fontFace))
            {
                var themeFonts = GetThemeFonts(shape);

                return shape is Zaldaren.Design.Shapes.ITextBoxBase textBoxBase
                    ? textBoxBase.MapPlaceholderToFontName(fontFace)
                    : ToUsageFontName(fontFace, themeFonts);
            }

            return fontFace;
        }
    }
}
