/*
 * Filters a theme search by name fragments and by colors, and picks how much detail comes back;
 * both filter arrays are optional and may bind as null.
 */
using System.ComponentModel;

namespace ElbeLia.AI.Chat.Tools.Args;

internal class SearchThemesArgs
{
    [Description("Optional. Filters themes whose names contain any of the provided strings. DO NOT use this parameter for color-based requests (e.g., \"mostly brown\", \"warm tones\", \"blue and gold\", \"earthy palette\"). If the user asks for all themes, this MUST be null.")]
    public string[] SimilarToNames { get; set; }
    
    /// <summary>
    /// Entries are strings in HTML color notation and are not parsed or checked here.
    /// </summary>
    [Description("Optional. Filters to themes with atleast one color visually similar to the provided colors. SimilarToColors is provided as a HTML color")]
    public string[] SimilarToColors { get; set; }

    /// <summary>
    /// Not nullable, so an omitted value binds as the enum's default, the member whose underlying
    /// value is zero.
    /// </summary>
    [Description("    Controls how much data is returned\r\n    NameOnly:  Use when the user asks to list/browse/find/show themes and does NOT ask for color details.\r\n    Summary: Return theme name and a short summary of its most distinct colors (no full HEX list). Use when the user asks to describe, preview, compare, or summarize themes without requesting HEX codes.\r\n    FullDetails: Use ONLY when the user explicitly asks for color (or HEX) values/codes or when the user ask for all/full details on a theme.")]
    public ThemeReturnFormat ReturnFormat { get; set; }
}
