/*
 * Throttles and retries downloads for each origin (scheme plus authority) and for each service
 * (origin plus first path segment). An origin allows three requests in flight and passes them one
 * at a time through an admission gate that spaces starts 250 ms apart and waits out cooldowns.
 * Failures that ShouldCoolDown selects push a cooldown using the server's Retry-After or a
 * jittered exponential backoff. A success well after the cooldown resets the failure count. When a
 * wait would exceed the caller's budget, an internal AdmissionDeferredException becomes a
 * DownloadDeferredException for queued callers, and the last failure or a TimeoutException for
 * direct ones.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Api.Internal
{
    internal sealed class DownloadRequestPolicy : IDisposable
    {
        /// <summary>
        /// Attempts are counted on the DownloadRetryState, so the cap covers every call that shares
        /// one state object.
        /// </summary>
        private const int MaximumAttempts = 3;
        private const int MaximumConcurrentRequests = 3;
        /// <summary>
        /// Caps the exponent: the fifth failure gives 30 * 2^4 = 480 s, which is clamped to 300.
        /// </summary>
        private const int MaximumFailureCount = 5;
        private const double InitialBackoffSeconds = 30;
        private const double MaximumBackoffSeconds = 300;
        /// <summary>
        /// The jitter multiplier is 0.5 + r * 0.5 with r in [0, 1), so each computed backoff lands
        /// between half and all of its nominal value.
        /// </summary>
        private const double MinimumJitterFactor = 0.5;
        /// <summary>
        /// Used for a 403 that has no Retry-After. It does not raise the failure count, so it stays
        /// at 2 s nominal (1–2 s after jitter).
        /// </summary>
        private const double ForbiddenBackoffSeconds = 2;
        private static readonly TimeSpan RequestInterval = TimeSpan.FromMilliseconds(250);
        private static readonly TimeSpan MaximumQueueWait = TimeSpan.FromSeconds(30);
        /// <summary>
        /// Direct callers may wait up to 30 s in cooldown, and queued callers (the next field) only
        /// 5 s before they are deferred.
        /// </summary>
        private static readonly TimeSpan MaximumDirectCooldownWait = TimeSpan.FromSeconds(30);
        private static readonly TimeSpan MaximumCooldownWait = TimeSpan.FromSeconds(5);
        /// <summary>
        /// Failure counts reset only when a success happens at least this long after the cooldown
        /// ended.
        /// </summary>
        private static readonly TimeSpan RecoveryPeriod = TimeSpan.FromMinutes(5);

        /// <summary>
        /// An internal signal: RetryAfter is how long until admission could succeed, and IsCooldown
        /// tells a cooldown wait apart from a queue or spacing wait.
        /// </summary>
        private sealed class AdmissionDeferredException : Exception
        {
            public AdmissionDeferredException(TimeSpan retryAfter, bool isCooldown)
            {
                this.RetryAfter = retryAfter;
                this.IsCooldown = isCooldown;
            }

            public TimeSpan RetryAfter { get; }

            public bool IsCooldown { get; }
        }

        /// <summary>
        /// Per-call remaining time. Queue is spent by semaphore and spacing waits, Cooldown by
        /// cooldown waits, and both only shrink until they reach zero.
        /// </summary>
        private sealed class WaitBudget
        {
            public WaitBudget(bool canDefer)
            {
                this.CanDefer = canDefer;
                this.Cooldown = canDefer ? MaximumCooldownWait : MaximumDirectCooldownWait;
            }

            public TimeSpan Queue { get; set; } = MaximumQueueWait;

            public TimeSpan Cooldown { get; set; }

            public bool CanDefer { get; }
        }

        /// <summary>
        /// Admission is a one-slot gate, so only one request at a time reads and advances
        /// NextRequest. NextRequest and the cooldown times are on the getElapsed clock.
        /// </summary>
        private sealed class OriginState
        {
            public SemaphoreSlim Admission { get; } = new SemaphoreSlim(1, 1);

            public SemaphoreSlim ConcurrentRequests { get; } = new SemaphoreSlim(MaximumConcurrentRequests, MaximumConcurrentRequests);

            public CooldownState Cooldown { get; } = new CooldownState();

            public TimeSpan NextRequest { get; set; }
        }

        /// <summary>
        /// Generation rises with each recorded failure, so a request that was admitted before a
        /// failure can be recognised as stale when it fails or succeeds later.
        /// </summary>
        private sealed class CooldownState
        {
            public TimeSpan CooldownUntil { get; set; }

            public int Failures { get; set; }

            public long Generation { get; set; }
        }

        private readonly IRequestConfiguration requestConfiguration;
        private readonly object sync = new object();
        /// <summary>
        /// Origins are keyed without regard to case, while service keys are ordinal, so path
        /// segments that differ only in case get separate cooldowns.
        /// </summary>
        private readonly Dictionary<string, OriginState> origins = new Dictionary<string, OriginState>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, CooldownState> services = new Dictionary<string, CooldownState>(StringComparer.Ordinal);
        /// <summary>
        /// The clock, delay and jitter sources are injectable through the internal constructor, so
        /// timing can be driven without real waits.
        /// </summary>
        private readonly Func<TimeSpan> getElapsed;
        private readonly Func<TimeSpan, CancellationToken, Task> delayAsync;
        private readonly Func<double> nextJitter;
        private readonly CancellationTokenSource shutdown = new CancellationTokenSource();
        private readonly CancellationToken shutdownToken;
        private bool disposed;

        public bool IsShutdownRequested => this.shutdownToken.IsCancellationRequested;

        public DownloadRequestPolicy(IRequestConfiguration requestConfiguration)
        {
            this.requestConfiguration = requestConfiguration;
            this.shutdownToken = shutdown.Token;
            // A Stopwatch gives monotonic elapsed time that does not move when the wall clock is
            // changed.
            var stopwatch = Stopwatch.StartNew();
            var random = new Random();
            getElapsed = () => stopwatch.Elapsed;
            delayAsync = Task.Delay;
            nextJitter = random.NextDouble;
        }

        internal DownloadRequestPolicy(IRequestConfiguration requestConfiguration, Func<TimeSpan> getElapsed, Func<TimeSpan, CancellationToken, Task> delayAsync, Func<double> nextJitter)
        {
            this.requestConfiguration = requestConfiguration;
            this.shutdownToken = shutdown.Token;
            this.getElapsed = getElapsed;
            this.delayAsync = delayAsync;
            this.nextJitter = nextJitter;
        }

        /// <summary>
        /// Cancelling the shutdown source cancels the linked token of every running ExecuteAsync.
        /// The disposed flag makes repeated calls do nothing.
        /// </summary>
        public void Dispose()
        {
            if (disposed)
            {
                return;
            }

            disposed = true;
            shutdown.Cancel();
            shutdown.Dispose();
        }

        public async Task<IHttpRequestResponseMessagePair> ExecuteAsync(Uri uri, Func<CancellationToken, Task<IHttpRequestResponseMessagePair>> sendAsync, bool canRetry, CancellationToken cancellationToken, DownloadRetryState retryState = null)
        {
            // Once Dispose has run, the token stays cancelled, so new calls throw
            // OperationCanceledException here.
            shutdownToken.ThrowIfCancellationRequested();
            using (var operationCancellation = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, shutdownToken))
            {
                cancellationToken = operationCancellation.Token;
                // CanDefer is read before a missing retry state is replaced, so only callers that
                // supplied one can be deferred.
                var budget = new WaitBudget(retryState != null);
                if (retryState == null)
                {
                    retryState = new DownloadRetryState();
                }

                uri = uri.IsAbsoluteUri ? uri : new Uri(this.requestConfiguration.BaseAddress, uri);
                OriginState state;
                CooldownState serviceCooldown;
                lock (sync)
                {
                    var origin = uri.GetLeftPart(UriPartial.Authority);
                    if (!origins.TryGetValue(origin, out state))
                    {
                        state = new OriginState();
                        origins.Add(origin, state);
                    }

                    var service = origin + (uri.Segments.Length > 1 ? "/" + uri.Segments[1].TrimEnd('/') : "/");
                    if (!services.TryGetValue(service, out serviceCooldown))
                    {
                        serviceCooldown = new CooldownState();
                        services.Add(service, serviceCooldown);
                    }
                }

                try
                {
                    // Each pass takes a concurrency slot, passes admission and sends. A retryable
                    // cooldown failure loops back, and admission then waits out the new cooldown.
                    while (true)
                    {
                        try
                        {
                            // If the queue budget runs out before a slot frees up, the call is
                            // deferred by one request interval.
                            if (!await WaitForQueueAsync(state.ConcurrentRequests, budget, cancellationToken).ConfigureAwait(false))
                            {
                                throw CreateDeferredException(RequestInterval);
                            }

                            try
                            {
                                var generations = await AdmitAsync(state, serviceCooldown, budget, cancellationToken).ConfigureAwait(false);
                                try
                                {
                                    cancellationToken.ThrowIfCancellationRequested();
                                    // The attempt is counted before sending, so sends that fail
                                    // count toward MaximumAttempts.
                                    retryState.Attempts++;
                                    var response = await sendAsync(cancellationToken).ConfigureAwait(false);
                                    lock (sync)
                                    {
                                        // Resets only if no failure has been recorded since this
                                        // request was admitted and the cooldown ended at least
                                        // RecoveryPeriod ago. For a cooldown that ended at 100 s,
                                        // a success at 350 s keeps the count, because 250 s is
                                        // less than 300 s.
                                        if (generations.origin == state.Cooldown.Generation && getElapsed() - state.Cooldown.CooldownUntil >= RecoveryPeriod)
                                        {
                                            state.Cooldown.Failures = 0;
                                        }

                                        if (generations.service == serviceCooldown.Generation && getElapsed() - serviceCooldown.CooldownUntil >= RecoveryPeriod)
                                        {
                                            serviceCooldown.Failures = 0;
                                        }
                                    }

                                    return response;
                                }
                                catch (HttpClientException ex) when (ShouldCoolDown(ex))
                                {
                                    retryState.LastFailure = ex;
                                    // A Retry-After that is null or not positive counts as absent.
                                    var isForbiddenWithoutRetryAfter = ex.IsForbidden && !(ex.RetryAfter > TimeSpan.Zero);
                                    // A bare 403 or a server error cools down the whole service,
                                    // and other selected failures cool down only the origin.
                                    var isServiceWide = isForbiddenWithoutRetryAfter || ex.IsServerError;
                                    RecordFailure(isServiceWide ? serviceCooldown : state.Cooldown, isServiceWide ? generations.service : generations.origin, ex.RetryAfter, !isForbiddenWithoutRetryAfter);
                                    // A 403 is never retried. Other selected failures are retried
                                    // until canRetry is false or the third attempt fails, and then
                                    // the original exception is rethrown.
                                    if (!canRetry || ex.IsForbidden || retryState.Attempts >= MaximumAttempts)
                                    {
                                        throw;
                                    }
                                }
                            }
                            finally
                            {
                                // The slot is released on every path, including a deferral thrown
                                // from AdmitAsync.
                                state.ConcurrentRequests.Release();
                            }
                        }
                        catch (AdmissionDeferredException ex) when (!budget.CanDefer && ex.IsCooldown)
                        {
                            // Once the cooldown budget is spent, the deferral falls through to the
                            // outer handler.
                            if (budget.Cooldown <= TimeSpan.Zero)
                            {
                                throw;
                            }

                            var wait = ex.RetryAfter < budget.Cooldown ? ex.RetryAfter : budget.Cooldown;
                            var started = getElapsed();
                            await delayAsync(wait, cancellationToken).ConfigureAwait(false);
                            budget.Cooldown = SubtractWait(budget.Cooldown, getElapsed() - started);
                        }
                    }
                }
                catch (AdmissionDeferredException ex)
                {
                    if (budget.CanDefer)
                    {
                        // Queued callers get the suggested delay together with the failure that
                        // caused the cooldown, if there was one.
                        throw new DownloadDeferredException(ex.RetryAfter, retryState.LastFailure);
                    }

                    if (retryState.LastFailure is Exception lastFailure)
                    {
                        // Rethrows the last HTTP failure with its original stack trace instead of
                        // a generic timeout.
                        ExceptionDispatchInfo.Capture(lastFailure).Throw();
                    }

                    throw new TimeoutException("Download admission timed out.");
                }
            }
        }

        /// <summary>
        /// Holding the admission gate, loops until the later of the origin and service cooldown
        /// ends has passed and the spacing slot is due. It returns the two generations seen at
        /// admission, which ExecuteAsync compares afterwards.
        /// </summary>
        private async Task<(long origin, long service)> AdmitAsync(OriginState state, CooldownState serviceCooldown, WaitBudget budget, CancellationToken cancellationToken)
        {
            if (!await WaitForQueueAsync(state.Admission, budget, cancellationToken).ConfigureAwait(false))
            {
                throw CreateDeferredException(RequestInterval);
            }

            try
            {
                while (true)
                {
                    TimeSpan wait;
                    bool isCooldown;
                    lock (sync)
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        var now = getElapsed();
                        // Despite its name, serviceUntil ends up holding whichever of the two
                        // cooldowns ends later.
                        var serviceUntil = state.Cooldown.CooldownUntil;
                        if (serviceCooldown.CooldownUntil > serviceUntil)
                        {
                            serviceUntil = serviceCooldown.CooldownUntil;
                        }

                        isCooldown = serviceUntil > now;
                        wait = (isCooldown ? serviceUntil : state.NextRequest) - now;
                        // A direct caller never sleeps through a cooldown while holding the gate.
                        // Throwing releases the gate and the slot, and ExecuteAsync does the
                        // waiting.
                        if (isCooldown && !budget.CanDefer)
                        {
                            throw CreateDeferredException(wait, true);
                        }

                        // A queued caller whose wait exceeds what is left of its budget is
                        // deferred. For example, 20 s of cooldown left against a 5 s budget is
                        // deferred with 20 s.
                        if (wait > (isCooldown ? budget.Cooldown : budget.Queue))
                        {
                            throw CreateDeferredException(wait, isCooldown);
                        }

                        if (wait <= TimeSpan.Zero)
                        {
                            // Reserves the next start 250 ms ahead, so back-to-back requests to
                            // one origin are spaced out even with free concurrency slots.
                            state.NextRequest = now + RequestInterval;
                            return (state.Cooldown.Generation, serviceCooldown.Generation);
                        }
                    }

                    // The delay runs outside the lock. The loop then re-checks, because cooldowns
                    // may have changed during the wait.
                    var started = getElapsed();
                    await delayAsync(wait, cancellationToken).ConfigureAwait(false);
                    var elapsed = getElapsed() - started;
                    if (isCooldown)
                    {
                        budget.Cooldown = SubtractWait(budget.Cooldown, elapsed);
                    }
                    else
                    {
                        budget.Queue = SubtractWait(budget.Queue, elapsed);
                    }
                }
            }
            finally
            {
                state.Admission.Release();
            }
        }

        /// <summary>
        /// Counts a failure only if it belongs to the current generation or no failures are counted
        /// yet, so failures from requests already in flight do not escalate twice. Every recorded
        /// failure can still extend the cooldown. With Failures at 3, the backoff is 30 * 2^2 = 120
        /// s nominal, which jitter makes 60–120 s.
        /// </summary>
        private void RecordFailure(CooldownState state, long generation, TimeSpan? retryAfter, bool shouldEscalate)
        {
            lock (sync)
            {
                if (generation == state.Generation || state.Failures == 0)
                {
                    state.Failures = shouldEscalate ? Math.Min(state.Failures + 1, MaximumFailureCount) : state.Failures;
                    state.Generation++;
                }

                var exponentialBackoff = shouldEscalate ? Math.Min(MaximumBackoffSeconds, InitialBackoffSeconds * Math.Pow(2, state.Failures - 1)) : ForbiddenBackoffSeconds;
                // A positive Retry-After is used exactly, with no jitter.
                var backoff = retryAfter.HasValue && retryAfter.Value > TimeSpan.Zero ? retryAfter.Value : TimeSpan.FromSeconds(exponentialBackoff * (MinimumJitterFactor + nextJitter() * MinimumJitterFactor));
                var now = getElapsed();
                // Clamps the end time so that a very large Retry-After cannot overflow TimeSpan.
                var until = backoff > TimeSpan.MaxValue - now ? TimeSpan.MaxValue : now + backoff;
                // Cooldowns are only extended, never shortened, by a later and smaller backoff.
                if (until > state.CooldownUntil)
                {
                    state.CooldownUntil = until;
                }
            }
        }

        /// <summary>
        /// Cools down on rate limiting, 403, 502, 503 and 504. Other status codes, such as 500,
        /// propagate without a cooldown.
        /// </summary>
        private static bool ShouldCoolDown(HttpClientException exception)
        {
            return exception.IsRateLimited || exception.IsForbidden || (HttpStatusCode)exception.StatusCode == HttpStatusCode.BadGateway || (HttpStatusCode)exception.StatusCode == HttpStatusCode.ServiceUnavailable || (HttpStatusCode)exception.StatusCode == HttpStatusCode.GatewayTimeout;
        }

        /// <summary>
        /// Waits no longer than the remaining queue budget and charges the time spent whether or
        /// not the semaphore was taken. With a zero budget, the semaphore is only tested.
        /// </summary>
        private async Task<bool> WaitForQueueAsync(SemaphoreSlim semaphore, WaitBudget budget, CancellationToken cancellationToken)
        {
            var started = getElapsed();
            var acquired = await semaphore.WaitAsync(budget.Queue, cancellationToken).ConfigureAwait(false);
            budget.Queue = SubtractWait(budget.Queue, getElapsed() - started);
            return acquired;
        }

        /// <summary>
        /// Clamps at zero, so a budget never goes negative.
        /// </summary>
        private static TimeSpan SubtractWait(TimeSpan remaining, TimeSpan elapsed)
        {
            return elapsed < remaining ? remaining - elapsed : TimeSpan.Zero;
        }

        private static AdmissionDeferredException CreateDeferredException(TimeSpan retryAfter, bool isCooldown = false)
        {
            return new AdmissionDeferredException(retryAfter, isCooldown);
        }
    }
}
