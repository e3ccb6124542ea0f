/*
 * Carries the filters and sort order for a community voice search, read from JSON tool arguments.
 * The using aliases bring in only the four shared voice enums from the external model namespace.
 * Filters left out of the JSON keep their property defaults: the enums their zero value and Sort
 * its Trending initializer.
 */
using System.ComponentModel;
using SharedVoiceAge = Zaldaren.ThreeSixty.Model.SharedVoiceAge;
using SharedVoiceGender = Zaldaren.ThreeSixty.Model.SharedVoiceGender;
using SharedVoiceSort = Zaldaren.ThreeSixty.Model.SharedVoiceSort;
using SharedVoiceUseCase = Zaldaren.ThreeSixty.Model.SharedVoiceUseCase;

namespace ElbeLia.AI.Chat.Tools.AiAudioV2.Args;

internal sealed class SearchCommunityVoicesToolArgs
{
    [Description(
        "Short free-text keywords only (about 1-4 words), e.g. \"warm calm\", \"deep\", or a voice name. " +
        "Matches voice names, descriptions, and metadata like tone. Do not pass full sentences or the " +
        "user's whole request — put gender, age, use case, language, and accent in those filters instead. " +
        "Leave out what the voice is for, like \"narration\", \"voiceover\", or \"e-learning\"; e.g. search " +
        "\"warm\", not \"warm narration\". Leave empty to browse without a text filter.")]
    public string? Search { get; set; }

    /// <summary>
    /// With no initializer, an omitted Gender deserializes to the enum's zero value, so the 'All'
    /// default in the description holds only if that member is zero.
    /// </summary>
    [Description("Filter by voice gender. Use 'All' (the default) to skip this filter.")]
    public SharedVoiceGender Gender { get; set; }

    [Description(
        "Filter by perceived age. Use 'All' (the default) to skip this filter. Only set it when " +
        "the user asked for an age.")]
    public SharedVoiceAge Age { get; set; }

    [Description(
        "Filter by intended use case. Use 'All' (the default) to skip this filter. Only set it when " +
        "the user asked for a specific kind of use; a request for narration or a voiceover isn't one, " +
        "since nearly every voice is for that.")]
    public SharedVoiceUseCase UseCase { get; set; }

    /// <summary>
    /// Language and Accent are plain strings with no format or membership check here; null and
    /// empty strings both reach the search code as given.
    /// </summary>
    [Description(
        "Filter by language, as a lowercase language code, e.g. \"en\" for English or \"es\" for " +
        "Spanish. Leave empty (the default) unless the user named a language; don't infer one from the " +
        "chat's language, the project, or the voices they already use.")]
    public string? Language { get; set; }

    [Description(
        "Filter by accent, e.g. \"british\", \"american\", or \"us southern\". Needs a Language, and " +
        "must be one of the voice library's accents for it; an unknown one fails with the valid accents, " +
        "so retry with one of them. Leave empty (the default) unless the user named an accent; don't " +
        "assume \"american\" for an English request.")]
    public string? Accent { get; set; }

    /// <summary>
    /// System.Text.Json sets only properties present in the JSON, so this initializer is what
    /// supplies Trending when Sort is omitted.
    /// </summary>
    [Description("How to sort the results. Defaults to 'Trending'.")]
    public SharedVoiceSort Sort { get; set; } = SharedVoiceSort.Trending;
}
