/*
 * Finds and replaces the fonts used in the text elements of 360-degree media markers, working
 * directly on each marker's data as JSON. FindUsages walks the markers on the shape's backing
 * slide. For each one it reads the title and four description elements in the language currently
 * shown, resolves theme font types against the marker's theme fonts, and records one FontUsage per
 * resolved face. A failure on one marker is reported and the remaining markers continue.
 * Replacement parses the JSON afresh, edits the style objects of matching elements, and only when
 * something changed registers the marker with an undo group and writes the JSON back, also
 * refreshing a non-public copy through reflection.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Zaldaren.Design;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.Design.Shapes;
using Zaldaren.Drawing.Theme;
using ElbeLia.FontUsage;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ElbeLia.FontUsage
{
    internal static class ThreeSixtyDegreeMediaMarkerFontUsage
    {
        /// <summary>
        /// JSON names read from marker data: props.culture names the language of the primary text,
        /// and each element's style holds fontFamily and fontThemeType, whose value heading, body
        /// or none decides whether a theme font or the family applies.
        /// </summary>
        private const string CultureJsonProperty = "culture";
        private const string FontFamilyJsonProperty = "fontFamily";
        private const string FontThemeTypeBodyJsonValue = "body";
        private const string FontThemeTypeHeadingJsonValue = "heading";
        private const string FontThemeTypeJsonProperty = "fontThemeType";
        private const string FontThemeTypeNoneJsonValue = "none";
        private const string PropsJsonProperty = "props";
        private const string StyleJsonProperty = "style";

        /// <summary>
        /// A non-public field on the concrete marker class, written by PersistRawMarkerData next to
        /// MarkerDataJson; if the field is not found this is null and only the JSON is written.
        /// </summary>
        private static readonly FieldInfo DeserializedMarkerDataField = typeof(ThreeSixtyDegreeMediaMarker).GetField(
            "deserializedMarkerData",
            BindingFlags.Instance | BindingFlags.NonPublic);

        public static IEnumerable<FontUsage> FindUsages(
            IScene scene,
            IThreeSixtyDegreeImageShape threeSixtyDegreeImageShape,
            IReadOnlyCollection<string> whitelistedFontFaces)
        {
            var usages = new List<FontUsage>();
            // Bundled once so that every element's usages carry the same scene, slide and
            // whitelist.
            var context = (scene, threeSixtyDegreeImageShape.Slide, whitelistedFontFaces);
            // A missing backing slide gives no markers and an empty result.
            var markers = threeSixtyDegreeImageShape.BackingSlide?.FindThreeSixtyDegreeMediaMarkers() ?? [];

            foreach (var marker in markers)
            {
                // The try covers a single marker, so malformed data loses only that marker's
                // remaining usages; usages already added stay in the list.
                try
                {
                    AddTextElementUsages(usages, marker, context, TextElementPath.Title);

                    foreach (var textElementPath in GetDescriptionTextElementPaths())
                    {
                        AddTextElementUsages(usages, marker, context, textElementPath);
                    }
                }
                catch (Exception ex)
                {
                    FontUsageFailureHandler.Report(ex, nameof(FindUsages));
                }
            }

            return usages;
        }

        public static void ReplaceUsage(
            IThreeSixtyDegreeMediaMarker marker,
            string source,
            string displaySource,
            string oldFontName,
            string newFontName,
            IUndoManager undoManager)
        {
            var replacement = (oldFontName, newFontName);
            // Source and DisplaySource must both match one known path exactly and
            // case-sensitively; an unknown pair changes nothing.
            var textElementPath = GetTextElementPaths().FirstOrDefault(path =>
                String.Equals(path.Source, source, StringComparison.Ordinal) &&
                String.Equals(path.DisplaySource, displaySource, StringComparison.Ordinal));

            if (textElementPath != null)
            {
                ReplaceMarkerJsonUsage(marker, replacement, undoManager, [textElementPath]);
            }
        }

        public static void ReplaceAllUsages(IThreeSixtyDegreeImageShape threeSixtyDegreeImageShape, string oldFontName, string newFontName, IUndoManager undoManager)
        {
            var markers = threeSixtyDegreeImageShape.BackingSlide?.FindThreeSixtyDegreeMediaMarkers() ?? [];

            foreach (var marker in markers)
            {
                ReplaceAllUsages(
                    marker,
                    oldFontName,
                    newFontName,
                    undoManager);
            }
        }

        public static void ReplaceAllUsages(IThreeSixtyDegreeMediaMarker marker, string oldFontName, string newFontName, IUndoManager undoManager)
        {
            // Covers the title and all four description paths, opening at most one undo group for
            // this marker.
            ReplaceMarkerJsonUsage(
                marker,
                (oldFontName, newFontName),
                undoManager,
                GetTextElementPaths());
        }

        private static void AddTextElementUsages(
            List<FontUsage> usages,
            IThreeSixtyDegreeMediaMarker marker,
            (IScene Scene, ISlideBase Slide, IReadOnlyCollection<string> WhitelistedFontFaces) context,
            TextElementPath textElementPath)
        {
            // Parsed again for every element, so each call sees the marker's current JSON.
            var markerData = GetRawMarkerData(marker);

            if (markerData == null)
            {
                return;
            }

            var fontFamily = GetTextElementFontFamily(markerData, marker, textElementPath);
            // A case-insensitive set, so each distinct face produces a single usage.
            var resolvedFontFaces = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            FontUsageShapeFontResolver.TryAddResolvedFontFace(resolvedFontFaces, marker, fontFamily, context.WhitelistedFontFaces);

            foreach (var resolvedFontFace in resolvedFontFaces)
            {
                usages.Add(new FontUsage(
                    resolvedFontFace,
                    FontUsageLocationTypes.Shape,
                    textElementPath.Source,
                    context.Scene,
                    context.Slide,
                    marker,
                    textElementPath.DisplaySource));
            }
        }

        private static string GetTextElementFontFamily(JObject markerData, IThreeSixtyDegreeMediaMarker marker, TextElementPath textElementPath)
        {
            var textElement = GetCurrentLanguageTextElement(marker, markerData, textElementPath);

            if (textElement == null)
            {
                return null;
            }

            var style = textElement[StyleJsonProperty] as JObject;
            var fontFamily = style?[FontFamilyJsonProperty]?.Value<string>();
            var fontThemeType = style?[FontThemeTypeJsonProperty]?.Value<string>();
            var themeFonts = FontUsageShapeFontResolver.GetThemeFonts(marker);

            // Example: fontThemeType heading with theme fonts present yields the usage name for
            // +major, whatever fontFamily says; none, or a missing type, yields fontFamily.
            return ResolveFontFamily(fontThemeType, themeFonts, fontFamily);
        }

        private static void ReplaceMarkerJsonUsage(
            IThreeSixtyDegreeMediaMarker marker,
            (string OldFontName, string NewFontName) replacement,
            IUndoManager undoManager,
            IEnumerable<TextElementPath> textElementPaths)
        {
            var markerData = GetRawMarkerData(marker);

            if (markerData == null)
            {
                return;
            }

            // The |= operator evaluates every path even after a hit, so all matching elements are
            // edited.
            var modified = false;
            foreach (var textElementPath in textElementPaths)
            {
                modified |= TryReplaceTextElementFont(markerData, marker, textElementPath, replacement);
            }

            // Nothing matched, so no undo group is opened and the marker is not rewritten.
            if (!modified)
            {
                return;
            }

            // The group is opened only after an edit, and the marker is added to it before the new
            // JSON is written; disposal at the end of the method closes the group after the write.
            using var undoGroup = undoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.ReplaceFontTransactionName);
            undoGroup.Add(marker);
            PersistRawMarkerData(marker, markerData);
        }

        private static bool TryReplaceTextElementFont(
            JObject markerData,
            IThreeSixtyDegreeMediaMarker marker,
            TextElementPath textElementPath,
            (string OldFontName, string NewFontName) replacement)
        {
            var modified = false;

            // Same |= pattern: every element returned for the path is tried.
            foreach (var textElement in GetTextElementsForReplacement(marker, markerData, textElementPath))
            {
                modified |= TryReplaceTextElementFont(textElement, marker, replacement);
            }

            return modified;
        }

        private static bool TryReplaceTextElementFont(
            JObject textElement,
            IThreeSixtyDegreeMediaMarker marker,
            (string OldFontName, string NewFontName) replacement)
        {
            // A missing element, or a style that is not an object, has nothing to replace.
            if (textElement?[StyleJsonProperty] is not JObject style)
            {
                return false;
            }

            var fontFamily = style[FontFamilyJsonProperty]?.Value<string>();
            var fontThemeType = style[FontThemeTypeJsonProperty]?.Value<string>();
            // The old name is compared after theme resolution, so a heading element matches the
            // current major theme font.
            var effectiveFontFamily = ResolveFontFamily(
                fontThemeType,
                FontUsageShapeFontResolver.GetThemeFonts(marker),
                fontFamily);

            if (!FontFamilyMatchesReplacement(effectiveFontFamily, replacement.OldFontName))
            {
                return false;
            }

            // A placeholder target switches the theme type instead of writing a family. Example:
            // +major sets heading and any other placeholder sets body; if the element already has
            // that type, nothing changes and false is returned.
            if (FontUsageShapeFontResolver.IsPlaceholderFontFace(replacement.NewFontName))
            {
                var requestedFontThemeType = replacement.NewFontName.Equals("+major", StringComparison.Ordinal)
                    ? FontThemeTypeHeadingJsonValue
                    : FontThemeTypeBodyJsonValue;

                if (String.Equals(fontThemeType, requestedFontThemeType, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }

                style[FontThemeTypeJsonProperty] = requestedFontThemeType;
                return true;
            }

            // A concrete target writes the family and sets the type to none, so ResolveFontFamily
            // returns that family from then on.
            style[FontFamilyJsonProperty] = ToConcreteReplacementFontName(replacement.NewFontName, FontUsageShapeFontResolver.GetThemeFonts(marker));
            style[FontThemeTypeJsonProperty] = FontThemeTypeNoneJsonValue;
            return true;
        }

        private static string ToConcreteReplacementFontName(string newFontName, IThemeFonts themeFonts)
        {
            // A placeholder is first turned into the theme's usage name before the theme part is
            // removed.
            if (FontUsageShapeFontResolver.IsPlaceholderFontFace(newFontName))
            {
                newFontName = FontUsageShapeFontResolver.ToUsageFontName(newFontName, themeFonts);
            }

            return ThemeFontNames.CreateFontNameWithoutTheme(newFontName);
        }

        private static IEnumerable<JObject> GetTextElementsForReplacement(IThreeSixtyDegreeMediaMarker marker, JObject markerData, TextElementPath textElementPath)
        {
            // Outside the authoring source language only the displayed language's element is
            // edited; in it, the primary element and every language variant are edited.
            if (!FontUsageLanguageScope.IsAuthoringSourceLanguage(marker?.Project))
            {
                var textElement = GetCurrentLanguageTextElement(marker, markerData, textElementPath);
                if (textElement != null)
                {
                    yield return textElement;
                }

                yield break;
            }

            var primaryTextElement = GetTextElement(markerData, textElementPath.PrimaryPath);
            if (primaryTextElement != null)
            {
                yield return primaryTextElement;
            }

            var variantsTextElement = GetTextElement(markerData, textElementPath.VariantsPath);
            if (variantsTextElement == null)
            {
                yield break;
            }

            // Each property of the variants object is one language's element; values that are not
            // objects are skipped.
            foreach (var property in variantsTextElement.Properties())
            {
                if (property.Value is JObject variantTextElement)
                {
                    yield return variantTextElement;
                }
            }
        }

        private static JObject GetRawMarkerData(IThreeSixtyDegreeMediaMarker marker)
        {
            // A null marker, null data or empty JSON gives null, which callers treat as nothing to
            // do; each call returns a new JObject, so edits stay local until persisted.
            var markerJson = marker?.MarkerData?.ToJson(false);

            return String.IsNullOrEmpty(markerJson) ? null : JObject.Parse(markerJson);
        }

        private static void PersistRawMarkerData(IThreeSixtyDegreeMediaMarker marker, JObject markerData)
        {
            var markerDataJson = markerData.ToString(Formatting.None);
            // Only the concrete marker type gets its non-public copy refreshed; other
            // implementations receive just the JSON.
            if (marker is ThreeSixtyDegreeMediaMarker threeSixtyDegreeMarker)
            {
                DeserializedMarkerDataField?.SetValue(
                    threeSixtyDegreeMarker,
                    JsonConvert.DeserializeObject<MarkerMessageData>(markerDataJson));
            }

            marker.MarkerDataJson = markerDataJson;
        }

        private static JObject GetCurrentLanguageTextElement(IThreeSixtyDegreeMediaMarker marker, JObject markerData, TextElementPath textElementPath)
        {
            // Example: a single-language project gives null here and the primary element is used;
            // a multi-language project showing a language other than the primary one reads the
            // variant stored under that language's name.
            var currentLanguageName = GetCurrentLanguageName(marker);
            var primaryLanguageName = GetPrimaryPathLanguageName(marker, markerData);

            if (currentLanguageName == null ||
                String.Equals(currentLanguageName, primaryLanguageName, StringComparison.Ordinal))
            {
                return GetTextElement(markerData, textElementPath.PrimaryPath);
            }

            return GetTextElementVariant(markerData, textElementPath.VariantsPath, currentLanguageName);
        }

        private static string GetCurrentLanguageName(IThreeSixtyDegreeMediaMarker marker)
        {
            var project = marker?.Project;

            // The check against true also covers a null project.
            if (project?.IsMultiLanguageProject != true)
            {
                return null;
            }

            return project.Languages?.DisplayLanguage?.Name;
        }

        private static string GetPrimaryPathLanguageName(IThreeSixtyDegreeMediaMarker marker, JObject markerData)
        {
            // props.culture takes precedence; the project's primary language is used only when the
            // JSON has no culture value.
            return (markerData[PropsJsonProperty] as JObject)?[CultureJsonProperty]?.Value<string>()
                ?? GetPrimaryLanguageName(marker);
        }

        private static string GetPrimaryLanguageName(IThreeSixtyDegreeMediaMarker marker)
        {
            if (marker == null)
            {
                return null;
            }

            return marker.Project?.Languages?.PrimaryLanguage?.Name;
        }

        private static JObject GetTextElement(JObject markerData, IEnumerable<string> textElementPath)
        {
            // Walks the path one property at a time; a missing segment or a step that is not an
            // object gives null, and an empty path returns markerData itself.
            JToken value = markerData;
            foreach (var segment in textElementPath)
            {
                if (value is not JObject currentObject)
                {
                    return null;
                }

                value = currentObject[segment];
            }

            return value as JObject;
        }

        private static JObject GetTextElementVariant(JObject markerData, IEnumerable<string> variantsPath, string languageName)
        {
            return GetTextElement(markerData, variantsPath)?[languageName] as JObject;
        }

        /// <summary>
        /// Title first, then body, button, hotspot hint and tooltip; ReplaceUsage takes the first
        /// path in this order that matches.
        /// </summary>
        private static IEnumerable<TextElementPath> GetTextElementPaths()
        {
            yield return TextElementPath.Title;

            foreach (var textElementPath in GetDescriptionTextElementPaths())
            {
                yield return textElementPath;
            }
        }

        private static IEnumerable<TextElementPath> GetDescriptionTextElementPaths()
        {
            yield return TextElementPath.Body;
            yield return TextElementPath.Button;
            yield return TextElementPath.HotspotHint;
            yield return TextElementPath.Tooltip;
        }

        private static string ResolveFontFamily(string fontThemeType, IThemeFonts themeFonts, string fallbackFontFamily)
        {
            // The theme type wins only when theme fonts are available; without them the stored
            // family is used even for heading or body.
            if (themeFonts != null && String.Equals(fontThemeType, FontThemeTypeHeadingJsonValue, StringComparison.OrdinalIgnoreCase))
            {
                return FontUsageShapeFontResolver.ToUsageFontName("+major", themeFonts);
            }

            if (themeFonts != null && String.Equals(fontThemeType, FontThemeTypeBodyJsonValue, StringComparison.OrdinalIgnoreCase))
            {
                return FontUsageShapeFontResolver.ToUsageFontName("+minor", themeFonts);
            }

            return fallbackFontFamily;
        }

        private static bool FontFamilyMatchesReplacement(string effectiveFontFamily, string oldFontName)
        {
            // An empty old or effective name never matches.
            if (String.IsNullOrEmpty(oldFontName) || String.IsNullOrEmpty(effectiveFontFamily))
            {
                return false;
            }

            if (oldFontName.Equals(effectiveFontFamily, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            // A heading-theme font matches +major, or another heading-theme name that is equal
            // once the theme part is removed (ignoring case); body-theme fonts match +minor in the
            // same way.
            if (ThemeFontNames.IsHeadingFontName(effectiveFontFamily) &&
                (oldFontName.Equals("+major", StringComparison.Ordinal)
                    || (ThemeFontNames.IsHeadingFontName(oldFontName) &&
                        ThemeFontNames.CreateFontNameWithoutTheme(oldFontName).Equals(
                            ThemeFontNames.CreateFontNameWithoutTheme(effectiveFontFamily),
                            StringComparison.OrdinalIgnoreCase))))
            {
                return true;
            }

            return ThemeFontNames.IsBodyFontName(effectiveFontFamily) &&
                (oldFontName.Equals("+minor", StringComparison.Ordinal)
                    || (ThemeFontNames.IsBodyFontName(oldFontName) &&
                        ThemeFontNames.CreateFontNameWithoutTheme(oldFontName).Equals(
                            ThemeFontNames.CreateFontNameWithoutTheme(effectiveFontFamily),
                            StringComparison.OrdinalIgnoreCase)));
        }
    }
}
