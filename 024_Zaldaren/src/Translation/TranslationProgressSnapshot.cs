/*
 * Immutable progress record for a translation run across its text, media and finalizing steps;
 * init-only properties mean updates come from `with` copies.
 */
using System.Collections.Generic;

namespace Zaldaren.Translation;

public sealed record TranslationProgressSnapshot(TranslationOperation Operation, IReadOnlyList<ILanguage> Languages, bool IncludesMedia)
{
    public int TotalLanguages => Languages.Count;
    public TranslationStepState TextState { get; init; } = TranslationStepState.Running;
    public int TextCompletedLanguages { get; init; }
    public TranslationStepState MediaState { get; init; }
    public int MediaCompletedLanguages { get; init; }
    public int TotalMedia { get; init; }
    public int TranslatedMedia { get; init; }
    public TranslationStepState FinalizingState { get; init; }
    public bool IsCancelling { get; init; }
    public bool IsCancellationLocked { get; init; }
    /// <summary>
    /// Starts true, so a fresh snapshot counts as reading the course until a copy clears it.
    /// </summary>
    public bool IsPreparing { get; init; } = true;

    public bool IsReadingOrWritingCourse => IsPreparing || FinalizingState == TranslationStepState.Running;
    /// <summary>
    /// Cancelling is only offered while finalizing is still Pending.
    /// </summary>
    public bool CanCancel => !IsCancelling && !IsCancellationLocked && FinalizingState == TranslationStepState.Pending;
}
