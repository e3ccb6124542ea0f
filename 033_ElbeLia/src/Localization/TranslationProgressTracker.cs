/*
 * Tracks at most one translation run at a time and publishes immutable snapshots of its progress
 * to subscribers. Begin starts a Run and publishes the first snapshot. The Run's step methods then
 * rewrite the snapshot through Change, and disposing the Run publishes null through End. All state
 * is read and written under stateLock, and Publish runs under that lock too. Subscribers are
 * therefore notified synchronously, in the same order the state changed. Current is null whenever
 * no run is active.
 */
namespace ElbeLia.Localization
{
    using System;
    using System.Collections.Generic;
    using System.Reactive.Linq;
    using System.Reactive.Subjects;
    using System.Threading;

    using Zaldaren.Translation;

    internal sealed class TranslationProgressTracker : ITranslationProgressTracker
    {
        private readonly object stateLock = new();
        private readonly Subject<TranslationProgressSnapshot> changes = new();
        private readonly ITranslationActivity translationActivity;

        private TranslationProgressSnapshot current;
        private Run currentRun;

        public TranslationProgressTracker(ITranslationActivity translationActivity)
        {
            this.translationActivity = translationActivity;
        }

        public TranslationProgressSnapshot Current
        {
            get
            {
                lock (this.stateLock)
                {
                    return this.current;
                }
            }
        }

        public IObservable<TranslationProgressSnapshot> Changes => this.changes.AsObservable();

        public ITranslationProgressRun Begin(
            TranslationOperation operation,
            IReadOnlyList<ILanguage> languages,
            bool includesMedia)
        {
            ArgumentNullException.ThrowIfNull(languages);

            lock (this.stateLock)
            {
                // A second Begin throws until the current Run has been disposed.
                if (this.currentRun is not null)
                {
                    throw new InvalidOperationException("A background translation is already running");
                }

                // The activity handle returned by BeginTranslation is owned by the Run and
                // disposed when the Run is disposed. The language list is copied into the
                // snapshot, so later changes to the caller's list do not reach it.
                this.currentRun = new Run(this, this.translationActivity.BeginTranslation());
                this.Publish(new TranslationProgressSnapshot(
                    operation,
                    [.. languages],
                    includesMedia));

                return this.currentRun;
            }
        }

        public void Cancel()
        {
            lock (this.stateLock)
            {
                // Does nothing when idle or when the current snapshot does not allow cancelling.
                if (this.currentRun is null || !this.current.CanCancel)
                {
                    return;
                }

                // Observers see IsCancelling before the run's token is signalled.
                this.Publish(this.current with { IsCancelling = true });
                this.currentRun.CancelTranslation();
            }
        }

        public void Dispose() => this.changes.Dispose();

        private void Change(Run run, Func<TranslationProgressSnapshot, TranslationProgressSnapshot> change)
        {
            lock (this.stateLock)
            {
                // The identity check drops updates from a Run that has already ended. For example,
                // if run A is disposed and run B begins, a late A.StartMedia leaves B's snapshot
                // untouched.
                if (ReferenceEquals(this.currentRun, run))
                {
                    this.Publish(change(this.current));
                }
            }
        }

        private void End(Run run)
        {
            lock (this.stateLock)
            {
                if (ReferenceEquals(this.currentRun, run))
                {
                    this.currentRun = null;
                    // Publishing null clears Current and tells subscribers that no run is active.
                    this.Publish(null);
                }
            }
        }

        private void Publish(TranslationProgressSnapshot snapshot)
        {
            this.current = snapshot;
            // OnNext runs subscriber callbacks synchronously on the calling thread while stateLock
            // is held.
            this.changes.OnNext(snapshot);
        }

        private sealed class Run : ITranslationProgressRun
        {
            private readonly TranslationProgressTracker tracker;
            private readonly IDisposable translationActivity;
            private readonly CancellationTokenSource cancellationSource = new();
            private int isDisposed;

            public Run(TranslationProgressTracker tracker, IDisposable translationActivity)
            {
                this.tracker = tracker;
                this.translationActivity = translationActivity;
            }

            public CancellationToken CancellationToken => this.cancellationSource.Token;

            public void Dispose()
            {
                // Interlocked.Exchange lets only the first Dispose do the work, even when several
                // threads call it at once.
                if (Interlocked.Exchange(ref this.isDisposed, 1) != 0)
                {
                    return;
                }

                // End runs before the token source is disposed. Tracker.Cancel needs currentRun
                // under the same lock, so it cannot reach a disposed source.
                this.tracker.End(this);
                this.translationActivity.Dispose();
                this.cancellationSource.Dispose();
            }

            public void StartFetching(bool includesMedia)
            {
                this.tracker.Change(
                    this,
                    snapshot => snapshot with
                    {
                        IsPreparing = false,
                        IncludesMedia = includesMedia,
                    });
            }

            public void CompleteText()
            {
                this.tracker.Change(
                    this,
                    snapshot => snapshot with
                    {
                        TextState = TranslationStepState.Complete,
                        TextCompletedLanguages = snapshot.TotalLanguages,
                    });
            }

            public void StartMedia()
            {
                this.tracker.Change(
                    this,
                    snapshot => snapshot with
                    {
                        MediaState = TranslationStepState.Running,
                    });
            }

            public void CompleteMedia()
            {
                this.tracker.Change(
                    this,
                    snapshot => snapshot with
                    {
                        MediaState = TranslationStepState.Complete,
                        MediaCompletedLanguages = snapshot.TotalLanguages,
                    });
            }

            public void StartFinalizing()
            {
                this.tracker.Change(
                    this,
                    snapshot => snapshot with
                    {
                        FinalizingState = TranslationStepState.Running,
                    });
            }

            public void CancelTranslation()
            {
                this.cancellationSource.Cancel();
            }
        }
    }
}
