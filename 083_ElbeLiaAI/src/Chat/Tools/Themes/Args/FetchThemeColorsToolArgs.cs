/*
 * Argument shape for the theme-colour fetch tool: two optional filters that narrow the theme list,
 * and a format that picks how much of each theme is returned.
 */
using System.ComponentModel;
namespace ElbeLia.AI.Chat.Tools.Themes.Args;

internal class FetchThemeColorsToolArgs
{
    /// <summary>
    /// Each entry is parsed with ColorTranslator.FromHtml. A null or empty array applies no colour
    /// filter, and one bad entry fails the whole call.
    /// </summary>
    [Description("Optional. Filters to themes with atleast one color visually similar to the provided colors. SimilarToColors is provided as a HTML color")]
    public string[] SimilarToColors { get; set; }

    /// <summary>
    /// Matched as a case-insensitive substring of the theme name.
    /// </summary>
    [Description("Optional. Filters themes whose names contain any of the provided strings. DO NOT use this parameter for color-based requests (e.g., \"mostly brown\", \"warm tones\", \"blue and gold\", \"earthy palette\"). If the user asks for all themes, this MUST be null.")]
    public string[] SimilarToNames { get; set; }

    [Description("""
                    Controls how much data is returned
                    NameOnly:  Use when the user asks to list/browse/find/show themes and does NOT ask for color details.
                    Summary: Return theme name and a short summary of its most distinct colors (no full HEX list). Use when the user asks to describe, preview, compare, or summarize themes without requesting HEX codes.
                    FullDetails: Use ONLY when the user explicitly asks for color (or HEX) values/codes or when the user ask for all/full details on a theme.
                """)]
    public ThemeReturnFormat ReturnFormat { get; set; }
}
