/*
 * Routes log events marked as exception reports through a reporter that turns each one into a send
 * callback, then runs those callbacks one at a time on a bounded background queue instead of on
 * the logging thread. Attach places the reporter and a private batching logger into shared state,
 * and Emit, CanForwardToDatadog and Dispose read that state atomically. Dispose swaps in a closed
 * sentinel, so Attach must come first and succeeds only once. A send that outlives its wait pauses
 * the queue, and later reports are dropped until it finishes. LogEventIdentification exposes a
 * report event's properties as a read-only identity.
 */
using Zaldaren.Configuration;
using Zaldaren.Diagnostics;
using Microsoft.VisualStudio.Threading;
using Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.ErrorReporting
{
    internal sealed class ExceptionReportingSink : ILogEventSink, IDisposable
    {
        /// <summary>
        /// Passed as QueueLimit below; once this many reports are waiting, the batching sink drops
        /// further ones instead of blocking Emit.
        /// </summary>
        internal const int QueueCapacity = 128;

        /// <summary>
        /// Name of the only property on events handed to the private logger; Queued looks it up to
        /// find the callback.
        /// </summary>
        private const string SendProperty = "SendReport";
        /// <summary>
        /// How long Dispose lets the private logger flush before queued work is cancelled.
        /// </summary>
        private static readonly TimeSpan FlushTimeout = TimeSpan.FromSeconds(5);
        private static readonly TimeSpan SendTimeout = TimeSpan.FromSeconds(10);

        /// <summary>
        /// Sentinel with all members null that marks the sink as disposed; records compare by
        /// value, and Attach always supplies non-null members, so only this instance equals it.
        /// </summary>
        private static readonly Ready Closed = new(default, default, default);

        /// <summary>
        /// Null until Attach, then the live state, then Closed; every access goes through
        /// Interlocked.
        /// </summary>
        private Ready ready;

        public void Dispose()
        {
            // Exchanges even when never attached, so a later Attach finds a non-null field and
            // throws.
            var current = Interlocked.Exchange(ref ready, Closed);

            if (current is null || current == Closed)
            {
                return;
            }

            // Logger.Dispose below flushes queued reports; once the token fires, Queued discards
            // remaining events and stops waiting on a running send, which bounds how long disposal
            // takes.
            current.Shutdown.CancelAfter(FlushTimeout);

            try
            {
                current.Logger.Dispose();
            }
            finally
            {
                current.Shutdown.Dispose();
            }
        }

        public void Emit(LogEvent logEvent)
        {
            if (!ExceptionReporting.IsReport(logEvent))
            {
                return;
            }

            // Null before Attach or after Dispose, in which case the report is dropped.
            var current = GetReady();

            // The reporter may decline by returning null; the returned callback is stored here,
            // not run.
            var send = current?.Reporter.Prepare(logEvent);

            if (send is null)
            {
                return;
            }

            // The copy keeps timestamp, level and template but drops the exception and the
            // original properties, leaving only the callback for the queue.
            current!.Logger.Write(new LogEvent(
                logEvent.Timestamp,
                logEvent.Level,
                default,
                logEvent.MessageTemplate,
                [new LogEventProperty(SendProperty, new ScalarValue(send))]));
        }

        internal void Attach(ILogExceptionReporter reporter, Serilog.ILogger? diagnostics = null)
        {
            if (reporter is null)
            {
                throw new ArgumentNullException(nameof(reporter));
            }

            var shutdown = new CancellationTokenSource();

            // Batch size 1 sends each report alone, and a zero retry time means a failed batch is
            // not retried.
            var logger = new LoggerConfiguration()
                .MinimumLevel.Verbose()
                .WriteTo.Sink(new Queued(shutdown.Token, diagnostics), new BatchingOptions
                {
                    BatchSizeLimit = 1,
                    QueueLimit = QueueCapacity,
                    RetryTimeLimit = TimeSpan.Zero
                })
                .CreateLogger();

            var next = new Ready(logger, reporter, shutdown);

            // The logger is built first and published only if the field is still null; otherwise,
            // including after Dispose, what was built is disposed before throwing.
            if (Interlocked.CompareExchange(ref ready, next, default) is not null)
            {
                logger.Dispose();
                shutdown.Dispose();

                throw new InvalidOperationException(
                    "Exception reporting can only be attached once before disposal.");
            }
        }

        /// <summary>
        /// Non-report events always pass; a report passes only while attached and while the
        /// reporter's CanSend is true, so after Dispose it yields false.
        /// </summary>
        internal bool CanForwardToDatadog(LogEvent logEvent)
            => !ExceptionReporting.IsReport(logEvent) ||
               GetReady()?.Reporter.CanSend == true;

        private Ready? GetReady()
        {
            // CompareExchange with identical values serves as an atomic read of the field.
            var current = Interlocked.CompareExchange(ref ready, default, default);

            return current == Closed ? default : current;
        }

        private sealed record Ready(
            Logger? Logger,
            ILogExceptionReporter? Reporter,
            CancellationTokenSource? Shutdown);

        private sealed class Queued : IBatchedLogEventSink
        {
            private readonly CancellationToken shutdown;
            private readonly Serilog.ILogger? diagnostics;

            /// <summary>
            /// A send that outlived its wait; while it is unfinished, every later event is
            /// discarded.
            /// </summary>
            private Task? pendingSend;

            public Queued(CancellationToken shutdown, Serilog.ILogger? diagnostics)
            {
                this.shutdown = shutdown;
                this.diagnostics = diagnostics;
            }

            public async Task EmitBatchAsync(IReadOnlyCollection<LogEvent> batch)
            {
                foreach (var logEvent in batch)
                {
                    // Returning instead of throwing counts the batch as handled, so the event is
                    // dropped, not retried.
                    if (shutdown.IsCancellationRequested ||
                        pendingSend is Task { IsCompleted: false })
                    {
                        return;
                    }

                    // Reading Exception marks a fault of the finished send as observed, so it does
                    // not surface as an unobserved task exception.
                    _ = pendingSend?.Exception;
                    pendingSend = default;

                    Task? sendTask = default;

                    try
                    {
                        if (logEvent.Properties.TryGetValue(SendProperty, out var value) &&
                            value is ScalarValue { Value: Func<Task> send })
                        {
                            // Because the token is passed, the callback is not started if shutdown
                            // was already requested.
                            sendTask = Task.Run(send, shutdown);

                            await sendTask
                                .WithTimeout(SendTimeout)
                                .WithCancellation(shutdown)
                                .ConfigureAwait(false);

                            continue;
                        }

                        // Caught just below with sendTask still null, so it is logged as an
                        // ordinary failed report.
                        throw new InvalidOperationException(
                            "The queued event must contain a report callback.");
                    }
                    catch (Exception exception)
                    {
                        // The wait ended by timeout or shutdown while the callback still runs; for
                        // example, a send that takes 30 seconds becomes pendingSend, and reports
                        // arriving during those 30 seconds are dropped.
                        if (sendTask is not null && !sendTask.IsCompleted)
                        {
                            pendingSend = sendTask;

                            if (!shutdown.IsCancellationRequested)
                            {
                                diagnostics?.Warning(
                                    "Exception reporting paused after an unfinished send " +
                                    "exceeded {SendTimeout}; reports will be discarded until " +
                                    "that send completes",
                                    SendTimeout);
                            }

                            return;
                        }

                        // A send that finished with an error does not pause the queue.
                        if (!shutdown.IsCancellationRequested)
                        {
                            diagnostics?.Warning(
                                exception,
                                "Queued exception report failed; later reports remain eligible");
                        }
                    }

                    // Cleared so a later event's catch cannot see this event's task.
                    sendTask = default;
                }
            }

            public Task OnEmptyBatchAsync()
                => Task.CompletedTask;
        }
    }

    /// <summary>
    /// Each identity member reads the event property that has the member's own name.
    /// </summary>
    internal sealed class LogEventIdentification(LogEvent logEvent) : IIdentification
    {
        private LogEvent event_ = logEvent;

        public string AnonymousId => Get<string>(nameof(AnonymousId));

        /// <summary>
        /// Never read from the event.
        /// </summary>
        public string EmailAddress => string.Empty;

        public string HardwareId => Get<string>(nameof(HardwareId));

        public string InstallationId => Get<string>(nameof(InstallationId));

        public bool IsInternal => Get<bool>(nameof(IsInternal));

        public string SessionId => Get<string>(nameof(SessionId));

        public string SubscriptionRegion => Get<string>(nameof(SubscriptionRegion));

        public string UserId => Get<string>(nameof(UserId));

        public string SubscriptionId => Get<string>(nameof(SubscriptionId));

        public void ClearEmailAddress()
            => throw new NotSupportedException("Report identity is read-only.");

        public void Update(
            string emailAddress,
            string userId,
            string hardwareId,
            string subscriptionId,
            string region)
            => throw new NotSupportedException("Report identity is read-only.");

        /// <summary>
        /// A missing property, or a value of another type, gives default: null for the strings and
        /// false for IsInternal.
        /// </summary>
        private T? Get<T>(string name)
            => event_.Properties.TryGetValue(name, out var value) &&
               value is ScalarValue { Value: T result } ? result : default;
    }
}
