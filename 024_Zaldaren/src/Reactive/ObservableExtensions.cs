using System;
using System.Collections.Concurrent;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Configuration;
using Autofac;

namespace Zaldaren.Reactive
{
    public static class ObservableExtensions
    {
        public static IObservable<T> Debounce<T>(this IObservable<T> source, TimeSpan delay)
        {
            // Each value becomes a one-shot delayed observable, and Switch drops the pending one
            // when a newer value arrives. Only a value followed by a quiet gap of at least delay
            // is emitted. Example: values at 0 ms and 100 ms with a 300 ms delay yield only the
            // second value, at 400 ms.
            return source
                .Select(x => System.Reactive.Linq.Observable.Return(x).Delay(delay))
                .Switch();
        }

        public static IObservable<T> ObserveOnCurrentScheduler<T>(this IObservable<T> source)
        {
            // The scheduler is resolved from the container on every call, so the container must be
            // built before this runs.
            var scheduler = ContainerFactoryBase.Container.Resolve<System.Reactive.Concurrency.IScheduler>();

            return source.ObserveOn(scheduler);
        }



        /// <summary>
        /// Subscribes to an observable sequence and asynchronously invokes the specified action for each emitted value.
        /// Execution is started on the JoinableTaskFactory.
        /// </summary>
        /// <typeparam name="T">The type of the emitted values.</typeparam>
        /// <param name="source">The source observable sequence.</param>
        /// <param name="action">The asynchronous action to invoke for each emitted value.</param>
        /// <returns>An IDisposable that can be used to unsubscribe from the observable sequence.</returns>
        public static IDisposable SubscribeAsync<T>(
            this IObservable<T> source,
            Func<T, CancellationToken, Task> action)
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));

            // One token source is shared by all runs, so cancelling it on dispose signals every
            // action still in flight.
            var disposeCts = new CancellationTokenSource();

            var subscription = source.Subscribe(value =>
            {
                // Values that arrive after dispose start no new work.
                if (disposeCts.IsCancellationRequested) return;

                ThreadHelper.JoinableTaskFactory
                    .RunAsync(async () =>
                    {
                        try
                        {
                            // Runs are not awaited by the subscriber, so actions for rapid values
                            // may overlap.
                            await action(value, disposeCts.Token)
                                .ConfigureAwait(false);
                        }
                        catch (OperationCanceledException) when (disposeCts.IsCancellationRequested)
                        {
                            // swallow: this is expected during shutdown
                        }
                    })
                    .Forget(); // fire‑and‑forget, but observed
            });

            // The subscription is disposed before the token is cancelled, so no new value starts
            // work after cancellation.
            return new System.Reactive.Disposables.CompositeDisposable(
                subscription,
                System.Reactive.Disposables.Disposable.Create(() =>
                {
                    disposeCts.Cancel();
                    disposeCts.Dispose();
                }));
        }


        public static IDisposable SubscribeAsync<T>(
            this IObservable<T> source,
            Func<CancellationToken, Task> action)
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));

            // This overload ignores the value and keeps the same overlap and cancellation rules.
            return source.SubscribeAsync((_, cancel) => action(cancel));
        }


        /// <summary>
        /// Subscribes to an observable sequence and asynchronously invokes the specified action for each emitted value.
        /// If a new value is emitted while the previous action is still in progress, the executing task gets canceled.
        /// </summary>
        /// <typeparam name="T">The type of the emitted values.</typeparam>
        /// <param name="source">The source observable sequence.</param>
        /// <param name="action">The asynchronous action to invoke for each emitted value.</param>
        /// <returns>An IDisposable that can be used to unsubscribe from the observable sequence.</returns>
        public static IDisposable SubscribeLatestAsync<T>(
            this IObservable<T> source,
            Func<T, CancellationToken, Task> action)
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));

            // The gate makes swapping activeCts and disposal atomic, so two values on different
            // threads cannot both remain the latest run.
            var gate = new object();
            var disposeCts = new CancellationTokenSource();
            CancellationTokenSource activeCts = null;

            var subscription = source.Subscribe(value =>
            {
                CancellationToken token;
                lock (gate)
                {
                    if (disposeCts.IsCancellationRequested) return;

                    // new operation => supersede & cancel the previous
                    var newCts = CancellationTokenSource
                        .CreateLinkedTokenSource(disposeCts.Token);

                    // Cancel the superseded run before replacing it. Each new source is linked to
                    // disposeCts, so disposal also cancels the latest run.
                    activeCts?.Cancel();
                    activeCts?.Dispose();
                    activeCts = newCts;

                    // The token is captured under the lock, so this task keeps its own run's token
                    // even after a newer value swaps activeCts.
                    token = newCts.Token;
                }

                ThreadHelper.JoinableTaskFactory
                    .RunAsync(async () =>
                    {
                        try
                        {
                            // Cancellation is swallowed only when this run's token was cancelled.
                            // Other exceptions stay on the joinable task.
                            await action(value, token)
                                .ConfigureAwait(false);
                        }
                        catch (OperationCanceledException) when (token.IsCancellationRequested)
                        {
                            // swallow expected cancellation
                        }
                    })
                    .Forget();
            });

            return System.Reactive.Disposables.Disposable.Create(() =>
            {
                lock (gate)
                {
                    // The subscription is disposed under the gate, so no value can start a run
                    // once disposeCts is cancelled.
                    subscription.Dispose();
                    disposeCts.Cancel();
                    activeCts?.Dispose();
                    disposeCts.Dispose();
                }
            });
        }


        public static IDisposable SubscribeLatestAsync<T>(
            this IObservable<T> source,
            Func<CancellationToken, Task> action)
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));

            return source.SubscribeLatestAsync((_, cancel) => action(cancel));
        }

        /// <summary>
        /// Subscribes to an observable sequence and queues each emitted value to be processed asynchronously.
        /// The values are processed in the order they were emitted, ensuring no cancellation of previous actions.
        /// </summary>
        /// <typeparam name="T">The type of the emitted values.</typeparam>
        /// <param name="source">The source observable sequence.</param>
        /// <param name="action">The asynchronous action to invoke for each emitted value.</param>
        /// <returns>An IDisposable that can be used to unsubscribe from the observable sequence.</returns>
        public static IDisposable SubscribeSerialAsync<T>(
            this IObservable<T> source,
            Func<T, CancellationToken, Task> action)
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));

            var disposeCts = new CancellationTokenSource();
            var queue = new ConcurrentQueue<T>();
            // Each Release follows one Enqueue, so the worker wakes once per queued value.
            var signal = new SemaphoreSlim(0);
            var disposeLock = new object();
            // This flag keeps Release away from the semaphore after the worker has disposed it.
            var isDisposed = false;

            // start the single background worker
            ThreadHelper.JoinableTaskFactory
                .RunAsync(async () =>
                {
                    // A single worker gives strict emission order: an action starts only after the
                    // previous one completes.
                    while (!disposeCts.IsCancellationRequested)
                    {
                        // wait for "there is work" or cancellation
                        try
                        {
                            await signal.WaitAsync(disposeCts.Token)
                                .ConfigureAwait(false);
                        }
                        catch (OperationCanceledException)
                        {
                            break;
                        }

                        // Enqueue happens before Release, so after a successful wait the queue
                        // holds at least one value.
                        if (queue.TryDequeue(out var value))
                        {
                            try
                            {
                                // Failures other than shutdown cancellation are handed off, and
                                // the loop goes on with the next value.
                                await action(value, disposeCts.Token)
                                    .ConfigureAwait(false);
                            }
                            catch (OperationCanceledException) when (disposeCts.IsCancellationRequested)
                            {
                                // Values still queued at shutdown are never processed.
                                break; // normal shutdown path
                            }
                            catch (Exception ex)
                            {
                                // propagate unexpected errors to the global handler
                                System.Threading.Tasks.Task.FromException(ex)
                                    .Forget();
                            }
                        }
                    }

                    // The worker owns disposal of signal and disposeCts. The lock stops a
                    // concurrent Release from reaching a disposed semaphore.
                    lock (disposeLock)
                    {
                        // clean up once the loop ends
                        signal.Dispose();
                        disposeCts.Dispose();
                        isDisposed = true;
                    }
                })
                .Forget();

            // subscribe to the origin observable
            var subscription = source.Subscribe(value =>
            {
                // Values are not queued once disposal has started.
                if (disposeCts.IsCancellationRequested) return;

                queue.Enqueue(value);

                lock (disposeLock)
                {
                    if (!isDisposed)
                        signal.Release();
                }
            });

            // Disposing only cancels. The worker releases its own resources when its loop exits.
            return new System.Reactive.Disposables.CompositeDisposable(
                subscription,
                System.Reactive.Disposables.Disposable.Create(() =>
                {
                    // stop the worker
                    disposeCts.Cancel();
                }));
        }

        public static IDisposable SubscribeSerialAsync<T>(
            this IObservable<T> source,
            Func<CancellationToken, Task> action)
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));

            return source.SubscribeSerialAsync((_, cancel) => action(cancel));
        }
    }
}
