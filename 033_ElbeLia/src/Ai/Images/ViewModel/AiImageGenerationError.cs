/*
 * Holds an AI image generation error: details with a string code, a message and two boolean flags
 * for prompt and style, plus string constants for code values.
 */
namespace ElbeLia.Ai.Images.ViewModel;

internal class AiImageGenerationError
{
    /// <summary>
    /// Starts as an empty instance, so it is non-null unless a caller sets null.
    /// </summary>
    public OutputDetails OutputDetails { get; set; } = new OutputDetails();
}

internal class OutputDetails
{
    public string Code { get; set; }

    public string Message { get; set; }

    /// <summary>
    /// Same default as OutputDetails, so both flags start false.
    /// </summary>
    public NaughtyWords NaughtyWords { get; set; } = new NaughtyWords();
}

internal class NaughtyWords
{
    public bool ImagePrompt { get; set; }

    public bool ImageStyle { get; set; }
}

internal class AiImageGenerationCodes
{
    public const string Failed = "failed";

    public const string InvalidInputs = "invalid_inputs";

    public const string NotRelevant = "not_relevant";

    public const string Success = "success";

    public const string ContentModerationFailure = "content_moderation_failure";

    public const string ImageModerationFailure = "image_moderation_failure";
}
