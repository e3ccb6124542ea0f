/*
 * Init-only options for processing a transcription: transcribe-only mode plus optional status and
 * success callbacks.
 */
using Zaldaren.BackgroundJobs;
using System;

namespace Zaldaren.Design.Ai.Captions;

public readonly record struct TranscriptionProcessingOptions
{
    public bool TranscribeOnly { get; init; }

    public Action<AiCaptionGenerationStatus>? Callback { get; init; }

    public Action<IBackgroundJob>? SuccessAction { get; init; }
}
