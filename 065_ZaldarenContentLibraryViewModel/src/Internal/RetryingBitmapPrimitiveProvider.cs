/*
 * Loads a bitmap lazily from a render function on a shared scheduler limited to the processor
 * count, and retries on each BitmapPrimitive read while no bitmap is held. A read returns the
 * current value at once, which is often null, and starts a load run through an
 * ExclusiveAsyncOperation. A continuation raises Updated after the first attempt, or whenever
 * FailedToLoadImage flips. Render failures are reported silently once per distinct error type and
 * message. Dispose cancels an unfinished load and disposes the bitmap and the token source, after
 * which loads see an already-cancelled token and do nothing.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Diagnostics;
using Zaldaren.Drawing.Imaging;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Threading;
using Zaldaren.Threading.TaskSchedulers;
using Microsoft.Extensions.Logging;
using EventArgs = System.EventArgs;

namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    internal sealed class RetryingBitmapPrimitiveProvider : IBitmapPrimitiveProvider
    {
        /// <summary>
        /// Set to null by Dispose. Every later use falls back to an already-cancelled token.
        /// </summary>
        internal CancellationTokenSource CancellationTokenSource { get; private set; } = new CancellationTokenSource();

        /// <summary>
        /// Holds the latest notification continuation, which runs only if its load ran to
        /// completion.
        /// </summary>
        internal Task NotifyUpdatedTask { get; private set; }

        BitmapPrimitive bitmapPrimitive;

        /// <summary>
        /// True until the first render attempt finishes, whether it succeeds or not. It makes the
        /// first load always raise Updated.
        /// </summary>
        bool firstLoadAttempt = true;

        Task loadBitmapPrimitiveTask;

        /// <summary>
        /// The last render exception, kept to suppress duplicate error reports. A successful render
        /// clears it.
        /// </summary>
        Exception previousBitmapPrimitiveException;

        readonly Func<ContentLibraryBitmapPrimitiveSource> renderFunc;

        readonly ExclusiveAsyncOperation loadBitmapPrimitiveAsyncOperation;

        /// <summary>
        /// Shared by all instances, so concurrent loads and notifications across the process are
        /// limited to the processor count.
        /// </summary>
        static readonly LimitedConcurrencyLevelTaskScheduler TaskScheduler = new LimitedConcurrencyLevelTaskScheduler(Environment.ProcessorCount);

        public event EventHandler Updated;

        public BitmapPrimitive BitmapPrimitive
        {
            get
            {
                // Each read while the bitmap is null starts another load, so repeated reads after
                // a failure are the retries. The value returned is whatever was held at the moment
                // of the call.
                if (bitmapPrimitive == null)
                {
                    Load();
                }

                return bitmapPrimitive;
            }
        }

        public bool FailedToLoadImage { get; private set; }

        public RetryingBitmapPrimitiveProvider(Func<ContentLibraryBitmapPrimitiveSource> renderFunc)
        {
            this.renderFunc = renderFunc;

            loadBitmapPrimitiveAsyncOperation = new ExclusiveAsyncOperation(LoadBitmapPrimitiveAsync);
        }

        public void Dispose()
        {
            if (loadBitmapPrimitiveTask != null &&
                loadBitmapPrimitiveTask.Status != TaskStatus.Canceled &&
                loadBitmapPrimitiveTask.Status != TaskStatus.Faulted &&
                loadBitmapPrimitiveTask.Status != TaskStatus.RanToCompletion)
            {
                Loggers.ContentLibrary.LogInformation("RetryingBitmapPrimitiveProvider.LoadBitmapPrimitiveAsync tasks cancelling");
                CancellationTokenSource?.Cancel();
            }

            bitmapPrimitive?.Dispose();
            bitmapPrimitive = null;

            CancellationTokenSource?.Dispose();
            CancellationTokenSource = null;
        }

        void Load()
        {
            Loggers.ContentLibrary.LogInformation("RetryingBitmapPrimitiveProvider.Load() (IsFirstAttempt: {IsFirstAttempt})", firstLoadAttempt);

            // Captured now, so a Dispose after this point also cancels the continuation.
            var cancellationToken = CancellationTokenSource?.Token ?? new CancellationToken(true);

            // Snapshots taken before the load and compared after it. For example,
            // FailedToLoadImage going from false to true raises Updated, while a later failure
            // following a failure (true to true) stays silent.
            var firstAttempt = firstLoadAttempt;
            var previousFailedToLoadImage = FailedToLoadImage;

            loadBitmapPrimitiveTask = loadBitmapPrimitiveAsyncOperation.StartAsync();

            NotifyUpdatedTask = loadBitmapPrimitiveTask.ContinueWith(_ =>
            {
                if (firstAttempt || previousFailedToLoadImage != FailedToLoadImage)
                {
                    // Cancellation here ends the continuation as cancelled instead of raising
                    // Updated on a disposed provider.
                    cancellationToken.ThrowIfCancellationRequested();

                    NotifyUpdated();
                }
            }, cancellationToken, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler);
        }

        Task LoadBitmapPrimitiveAsync()
        {
            var cancellationToken = CancellationTokenSource?.Token ?? new CancellationToken(true);

            // HideScheduler stops code inside the task from seeing the limited scheduler as
            // TaskScheduler.Current, so any tasks it starts use the default scheduler.
            return Task.Factory.StartNew(() =>
            {
                Loggers.ContentLibrary.LogInformation("RetryingBitmapPrimitiveProvider.LoadBitmapPrimitiveAsync task executing");

                if (!cancellationToken.IsCancellationRequested)
                {
                    // Checked again here because an earlier run may have stored a bitmap after
                    // this load was requested.
                    if (bitmapPrimitive == null)
                    {
                        Render();

                        if (bitmapPrimitive == null)
                        {
                            Loggers.ContentLibrary.LogInformation("RetryingBitmapPrimitiveProvider.LoadBitmapPrimitiveAsync failed to load bitmap primitive (IsFirstAttempt: {IsFirstAttempt})", firstLoadAttempt);

                            FailedToLoadImage = true;
                        }
                        else
                        {
                            Loggers.ContentLibrary.LogInformation("RetryingBitmapPrimitiveProvider.LoadBitmapPrimitiveAsync successfully loaded bitmap primitive (IsFirstAttempt: {IsFirstAttempt})", firstLoadAttempt);

                            FailedToLoadImage = false;
                        }

                        firstLoadAttempt = false;

                        // If Dispose cancelled during Render, the new bitmap is disposed here,
                        // because Dispose may already have run past its own cleanup.
                        if (cancellationToken.IsCancellationRequested)
                        {
                            bitmapPrimitive?.Dispose();
                            bitmapPrimitive = null;
                        }
                    }
                }

                // Ends the task as cancelled when the token is cancelled, so the completion-only
                // continuation is skipped.
                cancellationToken.ThrowIfCancellationRequested();

            }, cancellationToken, TaskCreationOptions.HideScheduler, TaskScheduler);
        }

        void Render()
        {
            // The using block disposes the source whatever the outcome, and each retry calls
            // renderFunc for a new source.
            using (var source = renderFunc())
            {
                try
                {
                    // If this throws, bitmapPrimitive is not assigned, and the caller records
                    // FailedToLoadImage.
                    bitmapPrimitive = BitmapPrimitive.FromBitmapStream(source.Stream);

                    previousBitmapPrimitiveException = null;
                }
                catch (Exception ex)
                {
                    var previousException = previousBitmapPrimitiveException;

                    previousBitmapPrimitiveException = ex;

                    // Don't send the same error repeatedly for the same image, if there's no point. 
                    if (previousException == null || previousException.GetType() != ex.GetType() || previousException.Message != ex.Message)
                    {
                        // Render parameters and stream details are put in Data so the silent
                        // report carries them.
                        ex.Data["ProviderName"] = source.ProviderName;
                        ex.Data["RenderParam1"] = source.RenderParam1;
                        ex.Data["RenderParam2"] = source.RenderParam2;
                        ex.Data["RenderParam3"] = source.RenderParam3;
                        ex.Data["RenderParam4"] = source.RenderParam4;
                        ex.Data["RenderParam5"] = source.RenderParam5;

                        if (source.Stream != null)
                        {
                            try
                            {
                                ex.Data["StreamType"] = source.Stream.GetType().FullName;
                                ex.Data["StreamLength"] = source.Stream.Length;
                                ex.Data["StreamChecksum"] = source.Stream.CalculateMd5();
                            }
                            catch
                            {
                                // Swallow errors trying to get data from the stream to attach to the exception.
                            }
                        }

                        // The report is not awaited, so the render does not wait for it.
                        Zaldaren.Instances.ErrorReporter.SendSilentlyAsync(ex).Forget();
                    }
                }
            }
        }

        void NotifyUpdated()
        {
            OnUpdated(EventArgs.Empty);
        }

        void OnUpdated(EventArgs eventArgs)
        {
            Updated?.Invoke(this, eventArgs);
        }
    }
}
