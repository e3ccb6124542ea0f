/*
 * Runs a delegate with its stored arguments, keeps the return value or exception, and signals a
 * ManualResetEvent that is exposed as the IAsyncResult wait handle. Cancellation comes from the
 * token registration, from Abandon, or from a batch that refuses to publish. Each of these paths
 * ends in CompleteCancellation, which stores an OperationCanceledException unless the item has
 * already completed. All mutable state is read and written under a lock on the instance. After
 * completion, ThrowIfFailed rethrows whatever exception was stored.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Zaldaren.Diagnostics;
using Microsoft.Extensions.Logging;

namespace Zaldaren.Design
{
    /// <summary>
    /// A <see cref="IAsyncResult"/> for a work item.
    /// </summary>
    public sealed class ThumbnailWorkItem : IAsyncResult
    {
        /// <summary>
        /// After construction these two flags change only under lock(this); once isCanceled is set,
        /// Publish refuses to store a result.
        /// </summary>
        private bool isCanceled;
        private bool completed;
        private object methodReturnedValue;
        private ExceptionDispatchInfo methodException;
        private readonly object[] args;
        private readonly object asyncState;
        private readonly Delegate method;
        private readonly ManualResetEvent completedEvent;
        private readonly AsyncCallback callback;
        private readonly Guid id;
        private readonly int version;
        /// <summary>
        /// Disposed after the callback runs, on Abandon, or when publication is refused, so the
        /// token stops calling Cancel.
        /// </summary>
        private readonly CancellationTokenRegistration cancellationTokenRegistration;
        private readonly ThumbnailWorkBatch batch;

        /// <summary>
        /// With no batch, TryPublish calls Publish directly.
        /// </summary>
        internal ThumbnailWorkItem(object asyncState, Delegate method, AsyncCallback callback, CancellationToken cancellationToken, Guid id, int version, object[] args) : this(asyncState, method, callback, cancellationToken, id, version, args, null)
        {
        }

        internal ThumbnailWorkItem(object asyncState, Delegate method, AsyncCallback callback, CancellationToken cancellationToken, Guid id, int version, object[] args, ThumbnailWorkBatch batch)
        {
            this.asyncState = asyncState;
            this.method = method;
            this.args = args;
            completedEvent = new ManualResetEvent(false);
            completed = false;
            this.callback = callback;
            this.id = id;
            this.version = version;
            this.batch = batch;
            // Register runs Cancel synchronously if the token is already canceled, so the item can
            // be complete and canceled before the constructor returns.
            cancellationTokenRegistration = cancellationToken.Register(Cancel);
        }

        object IAsyncResult.AsyncState => asyncState;

        /// <summary>
        /// Gets the thumbnail source identifier.
        /// </summary>
        public Guid Id => id;

        /// <summary>
        /// Gets the thumbnail source version requested for this work.
        /// </summary>
        public int Version => version;

        internal ThumbnailWorkBatch Batch => batch;

        WaitHandle IAsyncResult.AsyncWaitHandle => completedEvent;

        bool IAsyncResult.CompletedSynchronously => false;

        bool IAsyncResult.IsCompleted => Completed;

        private bool Completed
        {
            get
            {
                lock (this)
                {
                    return completed;
                }
            }
        }

        private bool IsCanceled
        {
            get
            {
                lock (this)
                {
                    return isCanceled;
                }
            }
        }

        /// <summary>
        /// Calls back to the waiting work item.
        /// </summary>
        internal void CallBack()
        {
            object returnedValue = null;
            try
            {
                // DynamicInvoke wraps anything the method throws in a TargetInvocationException.
                returnedValue = method.DynamicInvoke(args);
            }
            catch (Exception exception) when (IsCanceled)
            {
                // For an item that was already canceled, the failure is only logged and is stored
                // as an OperationCanceledException wrapping it, instead of being reported.
                Loggers.Thumbnails.LogInformation(
                    "Swallowed exception during canceled thumbnail render for {ThumbnailItemId} (version {ThumbnailVersion}).",
                    id,
                    version);
                MethodException = ExceptionDispatchInfo.Capture(new OperationCanceledException(
                    "Thumbnail rendering was canceled.",
                    exception));
            }
            catch (Exception ex)
            {
                // Unwraps TargetInvocationException so the method's own exception is reported and
                // stored; other exceptions are kept as they are.
                var exception = (ex as TargetInvocationException)?.InnerException ?? ex;
                ReportFailure(exception);
                MethodException = ExceptionDispatchInfo.Capture(exception);
            }
            finally
            {
                // Also runs after a failure, with returnedValue still null, so a failed call still
                // completes and invokes the callback. If publication is refused, the value is
                // disposed and the item ends as canceled, which replaces a stored failure only if
                // the item had not completed.
                if (!TryPublish(returnedValue))
                {
                    (returnedValue as IDisposable)?.Dispose();
                    CompleteCancellation("Thumbnail rendering was canceled.");
                    cancellationTokenRegistration.Dispose();
                }
            }
        }

        internal void Abandon()
        {
            // Cancels without running the method; an item that already completed keeps its result
            // and exception.
            CompleteCancellation("Thumbnail request was superseded or cancelled.");
            cancellationTokenRegistration.Dispose();
        }

        internal void ThrowIfFailed()
        {
            // Preserves the original stack trace; does nothing when no exception was stored.
            MethodException?.Throw();
        }

        /// <summary>
        /// A callback exception is reported rather than propagated, and the registration is
        /// disposed either way.
        /// </summary>
        private void Complete()
        {
            try
            {
                callback?.Invoke(this);
            }
            catch (Exception exception)
            {
                ReportFailure(exception);
            }
            finally
            {
                cancellationTokenRegistration.Dispose();
            }
        }

        private void Cancel()
        {
            CompleteCancellation("Thumbnail rendering was canceled.");
        }

        private void CompleteCancellation(string message)
        {
            lock (this)
            {
                isCanceled = true;
                // A completed item keeps its outcome, and only isCanceled changes.
                if (completed)
                {
                    return;
                }

                MethodException = ExceptionDispatchInfo.Capture(new OperationCanceledException(message));
                completed = true;
                completedEvent.Set();
            }
        }

        private bool TryPublish(object returnedValue)
        {
            bool isPublished = false;
            if (batch != null)
            {
                // The batch returns true whenever it ran the delegate, even if Publish refused
                // because this item was canceled, so isPublished must also be checked.
                return batch.TryPublish(() => Publish(returnedValue, out isPublished)) && isPublished;
            }

            Publish(returnedValue, out isPublished);
            return isPublished;
        }

        private void Publish(object returnedValue, out bool isPublished)
        {
            lock (this)
            {
                if (isCanceled)
                {
                    isPublished = false;
                    return;
                }

                // The value is stored before completed and the event are set, so a waiter woken by
                // the handle sees it.
                MethodReturnedValue = returnedValue;
                completed = true;
                completedEvent.Set();
                isPublished = true;
            }

            // Runs after the lock is released, so the callback does not hold this item's lock.
            Complete();
        }

        private void ReportFailure(Exception exception)
        {
            // Exception data can be read-only or fixed-size; the tags are added only when it
            // accepts new keys.
            if (!exception.Data.IsReadOnly && !exception.Data.IsFixedSize)
            {
                exception.Data["ThumbnailItemId"] = id;
                exception.Data["ThumbnailVersion"] = version;
            }

            // Skipped when no ErrorReporter is set.
            Zaldaren.Instances.ErrorReporter?.SendThrottledSilentlyAsync(exception).Forget();
        }

        internal object MethodReturnedValue
        {
            get
            {
                lock (this)
                {
                    return methodReturnedValue;
                }
            }
            set
            {
                lock (this)
                {
                    methodReturnedValue = value;
                }
            }
        }

        private ExceptionDispatchInfo MethodException
        {
            get
            {
                lock (this)
                {
                    return methodException;
                }
            }
            set
            {
                lock (this)
                {
                    methodException = value;
                }
            }
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // For example, method Render with args 5 and null and the result "ok" gives "Render(5,
            // ) = ok", because a null argument joins as empty.
            return $"{method.Method.Name}({string.Join(", ", args?.Select(arg => arg?.ToString()) ?? Array.Empty<string>())}) = {MethodReturnedValue?.ToString()}";
        }
    }
}
