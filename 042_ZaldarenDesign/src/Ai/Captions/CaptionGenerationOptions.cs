/*
 * Init-only options for starting caption generation: skip validation, hide the toast,
 * transcription handling.
 */
namespace Zaldaren.Design.Ai.Captions;

public readonly record struct CaptionGenerationOptions
{
    public bool SkipValidation { get; init; }

    public bool HideToastNotification { get; init; }

    public TranscriptionProcessingOptions TranscriptionProcessingOptions { get; init; }
}
