/*
 * Wraps another DistributedContextPropagator so trace headers are added to outgoing HTTP requests
 * only when the request URI's host is in a fixed list. Extraction and the header field list are
 * passed straight to the wrapped propagator. WrapCurrent installs the wrapper as the process-wide
 * Current propagator.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;

namespace Zaldaren.Net.Http
{
    /// <summary>
    /// Distributed-context propagator that injects trace headers into outgoing
    /// requests only when the destination is one of the API gateway hosts.
    /// Requests to any other host pass through with no trace headers.
    /// </summary>
    internal sealed class ApiGatewayTracePropagator : DistributedContextPropagator
    {
        private static readonly string[] TracedHosts =
        {
            "api.vendor.example",
            "api.eu.vendor.example",
            "api.vendor-test.example",
            "api.eu.vendor-test.example"
        };

        /// <summary>
        /// Wrapped propagator that writes every header and does all extraction.
        /// </summary>
        private readonly DistributedContextPropagator inner;

        public override IReadOnlyCollection<string> Fields => inner.Fields;

        public ApiGatewayTracePropagator(DistributedContextPropagator inner)
        {
            this.inner = inner ?? throw new ArgumentNullException(nameof(inner));
        }

        public override void Inject(Activity activity, object carrier,
            PropagatorSetterCallback setter)
        {
            // Carriers other than HttpRequestMessage always reach the inner propagator. Requests
            // are skipped when their URI is null, relative, or points to an unlisted host.
            if (carrier is HttpRequestMessage request && !IsTracedHost(request.RequestUri)) {
                return;
            }

            inner.Inject(activity, carrier, setter);
        }

        public override void ExtractTraceIdAndState(object carrier,
            PropagatorGetterCallback getter, out string traceId, out string traceState) =>
            inner.ExtractTraceIdAndState(carrier, getter, out traceId, out traceState);

        public override IEnumerable<KeyValuePair<string, string>> ExtractBaggage(
            object carrier, PropagatorGetterCallback getter) =>
            inner.ExtractBaggage(carrier, getter);

        public static void WrapCurrent()
        {
            // The type check keeps repeated calls from nesting one wrapper inside another.
            if (!(Current is ApiGatewayTracePropagator)) {
                Current = new ApiGatewayTracePropagator(Current);
            }
        }

        /// <summary>
        /// Hosts must match a listed name exactly, ignoring case, so subdomains of a listed host do
        /// not match. Uri.Host excludes the port, so the port never affects the result.
        /// </summary>
        internal static bool IsTracedHost(Uri uri) =>
            uri != null
            && uri.IsAbsoluteUri
            && TracedHosts.Any(host => uri.Host.Equals(host, StringComparison.OrdinalIgnoreCase));
    }
}
