/*
 * Picks the language the font usage view works in for a project, and reads text from shapes, text
 * objects and marker titles and descriptions in that language. A null language stands for a
 * project with no multi-language setup; every Has helper treats null as having text, and every Get
 * helper then returns the plain Text, RawText, Title or Description. The authoring language is the
 * primary language while the primary is displayed, otherwise the display language. The CanUse
 * helpers pass when fallback text is allowed or the text exists.
 */
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Drawing.Theme;
using Zaldaren.Translation;
using System.Collections.Generic;

namespace ElbeLia.FontUsage;

internal static class FontUsageLanguageScope
{
    /// <summary>
    /// Returns null for projects that are not multi-language or have no Languages object.
    /// </summary>
    public static ILanguage? GetActiveAuthoringLanguage(IProject project)
    {
        if (project is not { IsMultiLanguageProject: true } ||
            project.Languages is null)
        {
            return null;
        }

        return project.Languages.IsDisplayingPrimaryLanguage()
            ? project.Languages.PrimaryLanguage
            : project.Languages.DisplayLanguage;
    }

    /// <summary>
    /// Comparing the nullable result to false makes a missing Languages object count as not a
    /// target language.
    /// </summary>
    public static bool IsAuthoringTargetLanguage(IProject? project)
    {
        return project is not null &&
               project.IsMultiLanguageProject &&
               project.Languages?.IsDisplayingPrimaryLanguage() == false;
    }

    /// <summary>
    /// The mirror of IsAuthoringTargetLanguage; both return false outside multi-language projects.
    /// </summary>
    public static bool IsAuthoringSourceLanguage(IProject? project)
    {
        return project is not null &&
               project.IsMultiLanguageProject &&
               project.Languages?.IsDisplayingPrimaryLanguage() == true;
    }

    /// <summary>
    /// Static Equals accepts nulls, so a null language matches only when the primary language is
    /// also null.
    /// </summary>
    public static bool IsPrimaryLanguage(IProject? project, ILanguage? language)
    {
        return project?.Languages is not null &&
               Equals(project.Languages.PrimaryLanguage, language);
    }

    /// <summary>
    /// While a translation is displayed, only that language is yielded; while the primary is
    /// displayed, the primary comes first and then each translated language, e.g. en then de then
    /// fr.
    /// </summary>
    public static IEnumerable<ILanguage?> GetReplacementLanguages(IProject project)
    {
        if (project is not { IsMultiLanguageProject: true } ||
            project.Languages is null)
        {
            // A single null item still gives callers one pass, meaning "no specific language".
            yield return null;
            yield break;
        }

        if (!project.Languages.IsDisplayingPrimaryLanguage())
        {
            yield return project.Languages.DisplayLanguage;
            yield break;
        }

        yield return project.Languages.PrimaryLanguage;

        foreach (var language in project.Languages.TranslatedLanguages)
        {
            yield return language;
        }
    }

    public static bool HasLanguageText(IShape shape, ILanguage? language)
    {
        return language is null || shape.HasTextForLanguage(language);
    }

    /// <summary>
    /// Fallback permission skips the text check, so the shape is usable even without text in that
    /// language.
    /// </summary>
    public static bool CanUseLanguageText(bool allowFallbackText, IShape shape, ILanguage? language)
    {
        return allowFallbackText || HasLanguageText(shape, language);
    }

    public static bool HasLanguageText(ITextObject textObject, ILanguage? language)
    {
        return language is null || textObject.HasTextForLanguage(language);
    }

    public static bool CanUseLanguageText(bool allowFallbackText, ITextObject textObject, ILanguage? language)
    {
        return allowFallbackText || HasLanguageText(textObject, language);
    }

    public static bool HasTitleForLanguage(IMarkerShape markerShape, ILanguage? language)
    {
        return language is null || markerShape.HasTitleForLanguage(language);
    }

    public static bool CanUseTitleText(bool allowFallbackText, IMarkerShape markerShape, ILanguage? language)
    {
        return allowFallbackText || HasTitleForLanguage(markerShape, language);
    }

    public static bool HasDescriptionForLanguage(IMarkerShape markerShape, ILanguage? language)
    {
        return language is null || markerShape.HasDescriptionForLanguage(language);
    }

    public static bool CanUseDescriptionText(bool allowFallbackText, IMarkerShape markerShape, ILanguage? language)
    {
        return allowFallbackText || HasDescriptionForLanguage(markerShape, language);
    }

    /// <summary>
    /// Text boxes use their localized or plain Text; other shapes use RawText, or
    /// GetTextForLanguage with no theme when a language is given.
    /// </summary>
    public static string? GetTextForLanguage(IShape shape, ILanguage? language)
    {
        if (language is null)
        {
            return shape is ITextBoxBase
                ? shape.Text
                : shape.RawText;
        }

        return shape is ITextBoxBase textShape
            ? textShape.GetLocalizedTextForLanguage(language)
            : shape.GetTextForLanguage(language, (DrawingTheme?)null);
    }

    public static string? GetTextForLanguage(ITextObject textObject, ILanguage? language)
    {
        return language is null
            ? textObject.Text
            : textObject.GetTextForLanguage(language);
    }

    public static string? GetTitleForLanguage(IMarkerShape markerShape, ILanguage? language)
    {
        return language is null
            ? markerShape.Title
            : markerShape.GetTitleForLanguage(language);
    }

    public static string? GetDescriptionForLanguage(IMarkerShape markerShape, ILanguage? language)
    {
        return language is null
            ? markerShape.Description
            : markerShape.GetDescriptionForLanguage(language);
    }
}
