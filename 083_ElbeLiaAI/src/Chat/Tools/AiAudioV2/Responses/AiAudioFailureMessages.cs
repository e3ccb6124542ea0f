/*
 * Holds the fixed failure texts for the AI Audio tools, in blocks by tool or step: slide text,
 * inserting generated audio, community voice search, favorites, model and voice fetching,
 * generation checks and voice lookup. Constants whose text holds {0}, {1} or {2} are composite
 * format strings and need at least that many arguments in that order, or String.Format throws
 * FormatException. Many texts also give the model its next step, such as which tool to call for
 * valid ids or whether to retry.
 */
namespace ElbeLia.AI.Chat.Tools.AiAudioV2.Responses;

/// <summary>
/// Every string a tool sends back to the LLM when an AI Audio request can't be fulfilled.
/// The model relays what we tell it to the user.
/// </summary>
internal static class AiAudioFailureMessages
{
    public const string GetSlideTextNoSelectedSlide = "There is no selected slide to read text from.";

    public const string InsertGeneratedAudioNoIteration = "Could not find the previous iteration. The user may need to scroll up in chat history and click the insert button.";
    public const string InsertGeneratedAudioMissingFile = "The audio file for that iteration is missing, so it cannot be applied to the project.";
    public const string InsertGeneratedAudioNoSlide = "Open a slide in slide view before inserting audio, or provide a SlideId.";
    public const string InsertGeneratedAudioCouldNotInsert = "The audio could not be inserted onto the slide.";
    /// <summary>
    /// The one argument is the TargetShapeId the model gave, shown inside the escaped double
    /// quotes.
    /// </summary>
    public const string InsertGeneratedAudioInvalidTargetShapeFormat = "Could not find a replaceable audio target with ShapeId \"{0}\".";
    /// <summary>
    /// Lists the shape kinds a replace can target and offers plain insertion as the fallback when
    /// TargetShapeId is left out.
    /// </summary>
    public const string InsertGeneratedAudioCouldNotReplace = "Could not replace that audio. Specify a ShapeId from GetAudioShapesV2Tool for an audio shape, marker, or 360 marker, or omit TargetShapeId to insert new audio.";

    public const string SearchCommunityVoicesFailed = "Couldn't search the community voices. Please try again later.";
    /// <summary>
    /// An empty result with valid language and accent filters means the library lacks those voices,
    /// so the text forbids retrying the same search and suggests dropping a filter.
    /// </summary>
    public const string SearchCommunityVoicesLanguageNoResults = "No community voices matched. The language and accent are valid filters, but the voice library doesn't have voices for every one of them, so don't retry the same search. Tell the user, then offer to search with fewer filters, e.g. without the accent.";
    /// <summary>
    /// The one argument is the model's search text, echoed back so it can see why a long query
    /// found nothing.
    /// </summary>
    public const string SearchCommunityVoicesLongSearchNoResultsFormat = "No voices matched the search \"{0}\". The long search text may be the reason — retry with a short keyword or phrase (about 1-4 words), and put gender, age, use case, language, and accent in the dedicated filters instead of Search.";
    public const string SearchCommunityVoicesAccentNeedsLanguage = "An Accent needs a Language. Set the language the accent belongs to, e.g. \"en\" for a British accent.";
    /// <summary>
    /// Three arguments in order: the rejected accent, the language it was checked against, and the
    /// allowed accents as one string, e.g. ("x", "en", "a, b") yields "x" isn't an accent ... for
    /// the language "en". Use one of: a, b.
    /// </summary>
    public const string SearchCommunityVoicesUnknownAccentFormat = "\"{0}\" isn't an accent the community voices can be filtered by for the language \"{1}\". Use one of: {2}.";
    /// <summary>
    /// Two arguments: the rejected language, then the allowed codes already joined into one string.
    /// </summary>
    public const string SearchCommunityVoicesUnknownLanguageFormat = "\"{0}\" isn't a language the community voices can be filtered by. Use one of these language codes: {1}.";

    public const string SetFavoriteFailedFormat = "Couldn't update the favorites for \"{0}\". Please try again later.";

    public const string TtsModelsFetchProblem = "A problem occurred while trying to fetch TTS models.";
    public const string VoicesFetchProblem = "A problem occurred while trying to fetch the voices.";

    public const string GenerationFailed = "Audio generation failed. Please try again later.";
    public const string GenerationServiceUnavailable = "AI audio generation is unavailable right now. Check your internet connection and try again.";

    public const string ToolsUnavailable = "These AI Audio tools need the new AI Audio voices, which aren't turned on. Tell the user AI Audio isn't available in this chat right now.";

    public const string GenerationPromptRequired = "A sound-effect prompt is required when generating Sfx audio.";
    public const string GenerationTextRequired = "Text is required when generating Tts audio.";
    public const string GenerationVoiceIdRequired = "A VoiceId from GetVoicesV2Tool or SearchCommunityVoicesTool is required when generating Tts audio.";
    public const string GenerationUnsupportedType = "Unsupported audio type. Use Tts or Sfx.";

    public const string VoiceIdRequired = "A voice id from GetVoicesV2Tool or a PublicVoiceId from SearchCommunityVoicesTool is required.";
    public const string VoiceNotFoundFormat = "No voice matched the id \"{0}\". Use an Id from GetVoicesV2Tool or a PublicVoiceId from SearchCommunityVoicesTool.";
    public const string GenerationElevenV4Unavailable = "The eleven_v4 model isn't available yet. Use eleven_v3 instead.";

    /// <summary>
    /// Arguments are the text length and the model's limit: 5200 and 5000 give "The Tts text is
    /// 5200 characters, which exceeds the 5000-character limit for the selected model."
    /// </summary>
    public const string GenerationTextTooLongFormat = "The Tts text is {0} characters, which exceeds the {1}-character limit for the selected model. Shorten the text or call GetTtsModelsV2Tool to compare model limits.";

    public const string GenerationModelUnavailableFormat = "The TTS model \"{0}\" isn't available. Call GetTtsModelsV2Tool and use one of the model ids it returns.";

    public const string GenerationPromptTooLongFormat = "The Sfx prompt is {0} characters, which exceeds the {1}-character limit. Shorten the prompt and try again.";

    public const string GenerationVoiceUnavailableFormat = "The voice \"{0}\" is no longer available for generation.";
    public const string GetVoiceReadyFailedFormat = "Couldn't get the voice \"{0}\" ready to use. Please try again later.";

    public const string GenerationSfxDurationOutOfRange = "The Sfx duration must be within the supported range.";
}
