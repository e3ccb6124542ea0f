/*
 * Turns an asset unwatermark result into a disposition of Proceed, Transient or Permanent, with a
 * reason string and, for some transient failures, a retry delay. Success outcomes proceed only
 * when the result carries a rendition URL. Failures are classified first by error code and then by
 * HTTP status code.
 */
using System;
using Zaldaren.ThreeSixty.Model.AssetUnwatermark;

namespace ElbeLia.Ai.Unwatermark
{
    internal static class UnwatermarkOutcomeMapper
    {
        private const string SubscriptionNotPaid = "SUBSCRIPTION_NOT_PAID";
        private const string AssetNotFound = "ASSET_NOT_FOUND";
        private const string ValidationFailed = "VALIDATION_FAILED";

        public static UnwatermarkDisposition Map(AssetUnwatermarkResult result)
        {
            if (result == null)
            {
                return Transient("no result");
            }

            switch (result.Outcome)
            {
                case AssetUnwatermarkOutcome.Removed:
                case AssetUnwatermarkOutcome.AlreadyClean:
                    // Removed and AlreadyClean proceed, with the outcome name as the reason, only
                    // when the Url is non-empty; a null rendition, a null URL or an empty URL
                    // makes the result transient instead.
                    return result.Rendition?.Url?.Length > 0
                        ? new UnwatermarkDisposition(
                            UnwatermarkDispositionKind.Proceed,
                            null,
                            result.Outcome.ToString())
                        : Transient("missing rendition url");
                case AssetUnwatermarkOutcome.NotReady:
                    return Transient("not_ready");
                case AssetUnwatermarkOutcome.Failed:
                    return MapFailure(result);
                default:
                    return Transient("unknown outcome");
            }
        }

        private static UnwatermarkDisposition MapFailure(AssetUnwatermarkResult result)
        {
            // A zero or negative delay becomes null, so callers get no retry hint. A null
            // RetryAfter also stays null, because the lifted comparison with null is false.
            var retryAfter = result.RetryAfter > TimeSpan.Zero ? result.RetryAfter : null;
            // Error codes are checked before status codes, so SUBSCRIPTION_NOT_PAID is transient
            // whatever the status, and ASSET_NOT_FOUND or VALIDATION_FAILED are permanent whatever
            // the status.
            if (result.ErrorCode == SubscriptionNotPaid)
            {
                return Transient(SubscriptionNotPaid, retryAfter);
            }

            if (result.ErrorCode == AssetNotFound || result.ErrorCode == ValidationFailed)
            {
                return Permanent(result.ErrorCode);
            }

            // A status of 0 means no HTTP status was recorded, and this is reported as a transport
            // failure.
            if (result.StatusCode == 0)
            {
                return Transient("transport failure", retryAfter);
            }

            if (result.StatusCode == 401)
            {
                return Transient("401", retryAfter);
            }

            if (result.StatusCode == 403)
            {
                return Transient("403", retryAfter);
            }

            // Timeouts, conflicts, rate limits and server errors can be retried; for example, 429
            // gives Transient("429") and 503 gives Transient("503"), each carrying the retry
            // delay.
            if (result.StatusCode == 408 ||
                result.StatusCode == 409 ||
                result.StatusCode == 429 ||
                result.StatusCode >= 500)
            {
                return Transient(result.StatusCode.ToString(), retryAfter);
            }

            // Any other 4xx is permanent, for example 404 gives Permanent("404"); a code below 400
            // that is still marked Failed, such as 302, is treated as transient.
            return result.StatusCode >= 400
                ? Permanent(result.StatusCode.ToString())
                : Transient(result.StatusCode.ToString(), retryAfter);
        }

        private static UnwatermarkDisposition Transient(
            string reason,
            TimeSpan? retryAfter = null)
            => new UnwatermarkDisposition(UnwatermarkDispositionKind.Transient, retryAfter, reason);

        private static UnwatermarkDisposition Permanent(string reason)
            => new UnwatermarkDisposition(UnwatermarkDispositionKind.Permanent, null, reason);
    }
}
