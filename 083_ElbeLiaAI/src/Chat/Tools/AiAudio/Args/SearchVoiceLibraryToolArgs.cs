/*
 * Arguments for a shared voice library search, combining an optional short keyword string with
 * enum filters and a sort order.
 */
using System.ComponentModel;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.AI.Chat.Tools.AiAudio.Args;

internal sealed class SearchVoiceLibraryToolArgs
{
    [Description("Short free-text keywords only (about 1-4 words), e.g. \"british female\", \"warm narrator\", \"spanish\". Matches voice names, descriptions, and metadata (including language, accent, and tone). Do not pass full sentences or the user's whole request — put gender, age, and use case in those filters instead. Leave empty to browse without a text filter.")]
    public string? Search { get; set; }

    /// <summary>
    /// Gender, Age and UseCase have no initializer, so an omitted filter takes its enum's default
    /// value.
    /// </summary>
    [Description("Filter by voice gender. Use 'All' (the default) to skip this filter.")]
    public SharedVoiceGender Gender { get; set; }

    [Description("Filter by perceived age. Use 'All' (the default) to skip this filter.")]
    public SharedVoiceAge Age { get; set; }

    [Description("Filter by intended use case. Use 'All' (the default) to skip this filter.")]
    public SharedVoiceUseCase UseCase { get; set; }

    /// <summary>
    /// The initializer keeps Trending when the JSON leaves Sort out.
    /// </summary>
    [Description("How to sort the results. Defaults to 'Trending'.")]
    public SharedVoiceSort Sort { get; set; } = SharedVoiceSort.Trending;
}
