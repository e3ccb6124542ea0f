using System;
using System.Reactive.Linq;
using JetBrains.Annotations;
using Zaldaren.Design.Localization;

namespace ElbeLia.Localization
{
    [UsedImplicitly]
    internal sealed class TranslationActivity : ITranslationActivity
    {
        /// <summary>
        /// Guards the counter because translations may begin and end on different threads.
        /// </summary>
        private readonly object runningTranslationsLock = new object();
        private readonly System.Reactive.Subjects.Subject<bool> isTranslatingChanged = new System.Reactive.Subjects.Subject<bool>();
        private int runningTranslations;

        /// <inheritdoc/>
        public bool IsTranslating
        {
            get
            {
                lock (runningTranslationsLock)
                    return runningTranslations > 0;
            }
        }

        /// <inheritdoc/>
        public IObservable<bool> IsTranslatingChanged => isTranslatingChanged.AsObservable();

        /// <summary>
        /// Completes no stream; subscribers that are still attached get no further notifications
        /// once this runs.
        /// </summary>
        public void Dispose()
        {
            isTranslatingChanged.Dispose();
        }

        /// <inheritdoc/>
        public IDisposable BeginTranslation()
        {
            ChangeRunningTranslations(1);
            // Each returned handle undoes exactly one begin; disposing it twice would subtract
            // twice.
            return System.Reactive.Disposables.Disposable.Create(() => ChangeRunningTranslations(-1));
        }

        /// <summary>
        /// Adjusts the count of running translations and dispatches the <see cref="IsTranslatingChanged"/>
        /// notification if the value of <see cref="IsTranslating"/> was changed.
        /// </summary>
        /// <param name="delta">Added (positive values) or subtracted (negative values) from the count of running translations.</param>
        private void ChangeRunningTranslations(int delta)
        {
            // Notification happens inside the lock, so a begin and an end on different threads
            // notify one after the other and in the order their counts changed.
            bool oldIsTranslating, newIsTranslating;
            lock (runningTranslationsLock)
            {
                oldIsTranslating = runningTranslations > 0;
                runningTranslations += delta;
                newIsTranslating = runningTranslations > 0;

                // Only the transitions 0 to 1 and 1 to 0 notify; going from 2 to 3 running
                // translations stays silent.
                if (oldIsTranslating != newIsTranslating)
                    isTranslatingChanged.OnNext(newIsTranslating);
            }
        }
    }
}
