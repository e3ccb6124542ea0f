using System;
using System.Diagnostics;
using StreamJsonRpc;
using StreamJsonRpc.Protocol;

namespace Zaldaren.Diagnostics
{
    /// <summary>
    /// ActivitySource for RPC server-side instrumentation.
    /// </summary>
    public static class RpcActivitySource
    {
        /// <summary>
        /// The name of the activity source. Used for OpenTelemetry instrumentation.
        /// </summary>
        public const string Name = "Zaldaren.ThreeSixty.Remoting";

        /// <summary>
        /// The log level for RPC activities.
        /// </summary>
        public const Serilog.Events.LogEventLevel Level = Serilog.Events.LogEventLevel.Debug;

        /// <summary>
        /// Gets the activity source instance.
        /// </summary>
        public static ActivitySource Instance { get; } = new ActivitySource(Name);
    }

    /// <summary>
    /// Activity tracing strategy that creates activities for RPC calls.
    /// Combines client-side trace context (via ActivityTracingStrategy) with server-side
    /// activity creation under the correct parent.
    /// </summary>
    public sealed class RpcServerActivityTracingStrategy : IActivityTracingStrategy
    {
        private readonly ActivitySource activitySource;
        /// <summary>
        /// Outbound requests reuse the stock strategy, so only inbound handling differs.
        /// </summary>
        private readonly ActivityTracingStrategy outbound = new ActivityTracingStrategy();

        /// <summary>
        /// Initializes a new instance of the <see cref="RpcServerActivityTracingStrategy"/> class.
        /// </summary>
        /// <param name="activitySource">The activity source to use for activity creation.</param>
        public RpcServerActivityTracingStrategy(ActivitySource activitySource)
        {
            this.activitySource = activitySource;
        }

        /// <inheritdoc />
        public void ApplyOutboundActivity(JsonRpcRequest request)
        {
            // Delegate to base ActivityTracingStrategy to apply client trace context
            outbound.ApplyOutboundActivity(request);
        }

        /// <inheritdoc />
        public IDisposable? ApplyInboundActivity(JsonRpcRequest request)
        {
            if (request is null)
            {
                // A null request is an error here, unlike a missing trace parent, which only skips
                // correlation.
                throw new ArgumentNullException(nameof(request));
            }

            // Try to parse parent activity context from request
            ActivityContext parentContext;

            // The return value is ignored because a failed parse leaves parentContext as default,
            // which the check below treats as no incoming trace context.
            ActivityContext.TryParse(request.TraceParent, request.TraceState, isRemote: true, out parentContext);

            // Start activity with explicit parent context
            System.Diagnostics.Activity? activity = activitySource.StartActivity(request.Method, ActivityKind.Server, parentContext);

            // If no activity was created (no listeners), but trace context exists, propagate for log correlation
            if (activity is null && parentContext != default(ActivityContext))
            {
                // Create an unlisted activity with parent context for log correlation
                var fallbackActivity = new System.Diagnostics.Activity(request.Method)
                {
                    IsAllDataRequested = false,
                };
                // Taking the parent from the remote trace and span IDs puts the fallback activity
                // in the caller's trace, so logs carry the same trace ID even when no listener
                // sampled this call.
                fallbackActivity.SetParentId(parentContext.TraceId, parentContext.SpanId, parentContext.TraceFlags);
                fallbackActivity.TraceStateString = parentContext.TraceState;
                // The started fallback becomes Activity.Current, and the caller's dispose stops it
                // and restores the previous current activity.
                return fallbackActivity.Start();
            }
            else
            {
                // This is null when nothing listens and the request carried no trace context,
                // which the interface allows.
                return activity;
            }
        }
    }
}
