/*
 * Pairs a caption generation status with the options it was started with.
 */
namespace Zaldaren.Design.Ai.Captions;

internal sealed record TranscriptionStatusData(AiCaptionGenerationStatus Status, CaptionGenerationOptions Options);
