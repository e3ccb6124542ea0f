/*
 * Whether translation is running now, plus an observable of changes to that state.
 */
using System;

namespace Zaldaren.Design.Localization
{
    public interface ITranslationRunning
    {
        bool IsTranslating { get; }
        IObservable<bool> IsTranslatingChanged { get; }
    }
}
