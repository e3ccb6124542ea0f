/*
 * Disposable handle for one translation run. It carries a cancellation token and stage calls for
 * fetching, completing text, media and finalizing.
 */
using System;
using System.Threading;

namespace ElbeLia.Localization;

public interface ITranslationProgressRun : IDisposable
{
    CancellationToken CancellationToken { get; }

    void StartFetching(bool includesMedia);
    
    void CompleteText();
    
    void StartMedia();
    
    void CompleteMedia();

    void StartFinalizing();
}
