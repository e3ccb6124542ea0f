/*
 * Decides whether undo and redo stay blocked while a translation run is active. Each check passes
 * the tracker's current run and the undo manager's next context to TranslationUndoGate.Holds.
 * IsRunningChanged turns the tracker's change stream into a running or not-running signal.
 */
using Zaldaren.Design.Localization;
using Zaldaren.Undo;
using System;
using System.Reactive.Linq;

namespace ElbeLia.Localization
{
    internal sealed class RunningTranslationUndoGate : ITranslationUndoGate
    {
        private readonly ITranslationProgressTracker _translationProgressTracker;

        /// <summary>
        /// A non-null run counts as running, and DistinctUntilChanged drops repeated values, so
        /// successive updates of one run emit once.
        /// </summary>
        public IObservable<bool> IsRunningChanged => _translationProgressTracker.Changes
            .Select(run => run is not null)
            .DistinctUntilChanged();

        public RunningTranslationUndoGate(ITranslationProgressTracker translationProgressTracker)
        {
            _translationProgressTracker = translationProgressTracker;
        }

        public bool HoldsUndo(IUndoManager undoManager)
        {
            // A null undo manager passes a null context on to Holds.
            var context = undoManager?.NextUndoContext;
            return TranslationUndoGate.Holds(_translationProgressTracker.Current, context);
        }

        public bool HoldsRedo(IUndoManager undoManager)
        {
            var context = undoManager?.NextRedoContext;
            return TranslationUndoGate.Holds(_translationProgressTracker.Current, context);
        }
    }
}
