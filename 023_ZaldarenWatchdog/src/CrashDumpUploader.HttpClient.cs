/*
 * Provides the HTTP plumbing for the upload flow. It builds a handler that uses the configured
 * proxy and never follows redirects or stores cookies. It also checks preconditions in a fixed
 * order, runs a bounded retry loop and reads the response request id.
 */
using System.Diagnostics;
using System.Net;

namespace Zaldaren.Watchdog;

internal sealed partial class CrashDumpUploader
{
	internal HttpClientHandler CreateHandler()
		=> new()
		{
			AllowAutoRedirect = false,
			UseCookies = false,
			Proxy = proxyProvider.GetProxy()
		};

	/// <summary>
	/// Checks run in priority order: opt-out, then missing endpoint, then missing dump, then an
	/// incomplete dump.
	/// </summary>
	private string? GetSkipReason(WatchdogUploadContext? context, WerDump? dump)
	{
		if (privacy.OptedOut)
		{
			return "opted-out";
		}
		if (context?.Endpoint == null)
		{
			return "no-endpoint";
		}
		if (dump == null)
		{
			return "no-dump";
		}
		return dump.IsComplete ? null : "incomplete-dump";
	}

	/// <summary>
	/// Makes at most three attempts, numbered 0 to 2, and rechecks opt-out before each so a change
	/// mid-upload aborts. Backoff is RetryDelay times 2^attempt plus random jitter; with RetryDelay
	/// of 1 s, attempt 1 waits 2000 ms plus up to RetryJitter. Network errors and per-attempt
	/// timeouts are swallowed and retried on attempts 0 and 1, but not cancellation of the overall
	/// token.
	/// </summary>
	private async Task<HttpResponseMessage> SendWithRetryAsync(HttpClient client, Func<HttpRequestMessage> createRequest,
		TimeSpan timeout, Stopwatch elapsed, CancellationToken token, Action<HttpResponseMessage>? onResponse = null)
	{
		for (var attempt = 0; ; attempt++)
		{
			token.ThrowIfCancellationRequested();
			if (privacy.OptedOut)
			{
				throw new UploadOptedOutException();
			}
			using var deadlineSource = CancellationTokenSource.CreateLinkedTokenSource(token);
			deadlineSource.CancelAfter(timeout);
			using var message = createRequest();
			var delay = TimeSpan.FromMilliseconds(
				options.RetryDelay.TotalMilliseconds * Math.Pow(2, attempt) +
				(Random.Shared.NextDouble() * options.RetryJitter.TotalMilliseconds));
			try
			{
				var response = await client.SendAsync(message, HttpCompletionOption.ResponseContentRead, deadlineSource.Token).ConfigureAwait(false);
				onResponse?.Invoke(response);
				// Returns at once unless the status is 429 or 5xx; the third attempt returns
				// whatever arrived.
				if ((response.StatusCode != (HttpStatusCode)429 && (int)response.StatusCode < 500) || attempt == 2)
				{
					return response;
				}
				// Retry-After may be a delta or an absolute date; a longer server wait replaces
				// the backoff, and if the wait would exceed the remaining overall budget the
				// failing response is returned instead.
				var retryAfter = response.Headers.RetryAfter?.Delta ?? response.Headers.RetryAfter?.Date - DateTimeOffset.UtcNow;
				if (retryAfter > delay)
				{
					delay = retryAfter.Value;
				}
				if (delay >= options.OverallTimeout - elapsed.Elapsed)
				{
					return response;
				}
				response.Dispose();
			}
			catch (HttpRequestException) when (attempt < 2)
			{
			}
			catch (OperationCanceledException) when (!token.IsCancellationRequested && attempt < 2)
			{
			}
			await Task.Delay(delay, token).ConfigureAwait(false);
		}
	}

	/// <summary>
	/// Accepts a single header value of 36 characters matching a UUID version-7 pattern; none,
	/// several or malformed values yield null.
	/// </summary>
	private static string? ReadRequestId(HttpResponseMessage response)
	{
		if (!response.Headers.TryGetValues("x-request-id", out var values))
		{
			return null;
		}
		using var enumerator = values.GetEnumerator();
		if (!enumerator.MoveNext())
		{
			return null;
		}
		var value = enumerator.Current;
		return !enumerator.MoveNext()
			&& value is { Length: 36 }
			&& RequestIdPattern().IsMatch(value) ? value : null;
	}
}
