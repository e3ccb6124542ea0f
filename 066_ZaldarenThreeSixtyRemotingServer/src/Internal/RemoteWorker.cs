/*
 * Runs server-side asynchronous work for remoting clients and reports its outcome back through a
 * client-supplied completion source, not through a return value. The overloads call one another,
 * each adding one layer: the progress overload sponsors the client's progress object, the
 * cancellation overloads turn the client's marshalable token into a local CancellationToken, and
 * the final generic overload sponsors the completion source and reports the task's fault,
 * cancellation or result. Non-generic overloads return a null object so they can reuse the generic
 * path. Every sponsor registered on the way is unregistered once the work ends, whatever its
 * outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Lifetime;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Remoting.Model;

namespace Zaldaren.ThreeSixty.Remoting.Server.Internal
{
    internal static class RemoteWorker
    {
        /// <summary>
        /// Keeps the client's progress object alive for the duration of the work and then passes
        /// through to the cancellation overload. The cast throws InvalidCastException if the
        /// progress object is not a MarshalByRefObject.
        /// </summary>
        public static void Run<T>(Func<CancellationToken, Task<T>> cancellableTaskFunction, IProgress<int> progress, MarshalableCancellationToken marshalableCancellationToken, MarshalableCompletionSource<T> marshalableCompletionSource, bool filterExceptions = false)
        {
            var marshalableProgress = (MarshalByRefObject)progress;
            var progressSponsor = new ClientSponsor();
            progressSponsor.Register(marshalableProgress);
            Run(async cancellationToken =>
            {
                try
                {
                    return await cancellableTaskFunction(cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
                }
                finally
                {
                    // Unregisters in finally, so the progress proxy stops being sponsored whether
                    // the work completes, faults or is cancelled.
                    progressSponsor.Unregister(marshalableProgress);
                }
            }, marshalableCancellationToken, marshalableCompletionSource, filterExceptions);
        }

        /// <summary>
        /// Non-generic cancellable form; the wrapped function yields a null object so the generic
        /// overload can report plain completion.
        /// </summary>
        public static void Run(Func<CancellationToken, Task> cancellableTaskFunction, MarshalableCancellationToken marshalableCancellationToken, MarshalableCompletionSource marshalableCompletionSource, bool filterExceptions = false)
        {
            Run(async cancellationToken =>
            {
                await cancellableTaskFunction(cancellationToken)
                    .ConfigureAwait(continueOnCapturedContext: false);
                return (object) null!;
            }, marshalableCancellationToken, marshalableCompletionSource, filterExceptions);
        }

        /// <summary>
        /// Links the client's cancellation token to a local CancellationTokenSource: raising
        /// Cancelled on the remote token cancels the local source, whose token is what the work
        /// receives.
        /// </summary>
        public static void Run<T>(Func<CancellationToken, Task<T>> cancellableTaskFunction, MarshalableCancellationToken marshalableCancellationToken, MarshalableCompletionSource<T> marshalableCompletionSource, bool filterExceptions = false)
        {
            var cancellableTokenSponsor = new ClientSponsor();
            cancellableTokenSponsor.Register(marshalableCancellationToken);
            var cancellationTokenSource = new CancellationTokenSource();
            // The handler is kept as a single wrapper instance so that exactly the same callback
            // can be unsubscribed again in the finally block.
            var cancelEventWrapper = new EventWrapper<EventArgs>((sender2, args2) => cancellationTokenSource.Cancel());
            marshalableCancellationToken.Cancelled += cancelEventWrapper.EventHandlerCallback;
            async Task<T> InvokeScopedFunctionAsync()
            {
                try
                {
                    return await cancellableTaskFunction(cancellationTokenSource.Token)
                        .ConfigureAwait(continueOnCapturedContext: false);
                }
                finally
                {
                    // If the remote token can no longer be reached, the RemotingException is
                    // ignored so that the local source is still disposed.
                    try
                    {
                        marshalableCancellationToken.Cancelled -= cancelEventWrapper.EventHandlerCallback;
                        cancellableTokenSponsor.Unregister(marshalableCancellationToken);
                    }
                    catch (System.Runtime.Remoting.RemotingException)
                    {
                    }

                    // Disposed only after the Cancelled handler has been removed, so a late
                    // cancellation from the client has no handler left to call Cancel on the
                    // disposed source.
                    cancellationTokenSource.Dispose();
                }
            }

            Run(InvokeScopedFunctionAsync, marshalableCompletionSource, filterExceptions);
        }

        public static void Run(Func<Task> taskFunction, MarshalableCompletionSource marshalableCompletionSource, bool filterExceptions = false)
        {
            Run(async () =>
            {
                await taskFunction().ConfigureAwait(continueOnCapturedContext: false);
                return (object) null!;
            }, marshalableCompletionSource, filterExceptions);
        }

        /// <summary>
        /// Starts the task and returns straight away; the continuation runs whatever the task's
        /// outcome and forwards that outcome to the completion source, which is sponsored for as
        /// long as the result is pending.
        /// </summary>
        public static void Run<T>(Func<Task<T>> taskFunction, MarshalableCompletionSource<T> marshalableCompletionSource, bool filterExceptions = false)
        {
            var completionSourceSponsor = new ClientSponsor();
            completionSourceSponsor.Register(marshalableCompletionSource);
            taskFunction().ContinueWith(t =>
            {
                try
                {
                    if (t.IsFaulted)
                    {
                        IEnumerable<Exception> exceptions = t.Exception!.InnerExceptions;
                        if (filterExceptions)
                        {
                            // With filtering on, each inner exception is replaced by a plain
                            // Exception that keeps only its message, so an IOException("disk
                            // full") reaches the client as Exception("disk full"), without its
                            // type, stack trace or inner exceptions.
                            exceptions = exceptions.Select(ex => new Exception(ex.Message)).ToArray();
                        }

                        marshalableCompletionSource.SetException(exceptions);
                    }
                    else if (t.IsCanceled)
                    {
                        marshalableCompletionSource.SetCanceled();
                    }
                    else
                    {
                        marshalableCompletionSource.SetResult(t.Result);
                    }
                }
                catch (Exception ex)
                {
                    try
                    {
                        marshalableCompletionSource.SetException(new[] { ex });
                    }
                    catch (System.Runtime.Remoting.RemotingException)
                    {
                    }
                }
                finally
                {
                    try
                    {
                        // Runs in every case, so the completion source is never left sponsored
                        // after the outcome has been reported or has failed to be reported.
                        completionSourceSponsor.Unregister(marshalableCompletionSource);
                    }
                    catch (System.Runtime.Remoting.RemotingException)
                    {
                    }
                }
            });
        }
    }
}
