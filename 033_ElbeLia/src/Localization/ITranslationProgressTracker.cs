/*
 * Tracks translation progress as snapshots and exposes the current one plus an observable stream
 * of changes.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Translation;

namespace ElbeLia.Localization;

public interface ITranslationProgressTracker
{
    TranslationProgressSnapshot Current { get; }

    IObservable<TranslationProgressSnapshot> Changes { get; }

    /// <summary>
    /// Begin starts a run for one operation over the given languages, with a media flag, and
    /// returns the disposable run handle.
    /// </summary>
    ITranslationProgressRun Begin(
        TranslationOperation operation,
        IReadOnlyList<ILanguage> languages,
        bool includesMedia);

    void Cancel();
}
