/*
 * Posts one asset id to the unwatermark endpoint and maps the reply to an AssetUnwatermarkResult,
 * turning handled HTTP, network, timeout and JSON failures into results instead of exceptions. The
 * endpoint wrapper is built on first use from the authenticated client and the configured URI,
 * then reused. ParseResponse picks the matching entry and converts its outcome string and
 * rendition. Error replies go through TryReadError so a server error code can accompany the status
 * and retry delay. Cancellation requested by the caller is not caught and reaches the caller.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.AssetUnwatermark;
using Newtonsoft.Json;
using Serilog;

namespace Zaldaren.ThreeSixty.Api.Internal.Clients;

internal sealed class AssetLibraryUnwatermarkClient : IAssetLibraryUnwatermark
{
    private const string OutcomeRemoved = "removed";
    private const string OutcomeAlreadyClean = "already_clean";
    private const string OutcomeNotReady = "not_ready";

    private VersionedApiEndpoint _unwatermarks;
    private readonly IAuthenticatedClient _authenticatedClient;
    private readonly IApiUris _apiUris;
    private readonly ILogger _logger;

    private VersionedApiEndpoint Unwatermarks =>
        _unwatermarks ??
        (_unwatermarks = new VersionedApiEndpoint(_authenticatedClient, _apiUris.AssetLibraryUnwatermarks));

    public AssetLibraryUnwatermarkClient(IAuthenticatedClient authenticatedClient, IApiUris apiUris, ILogger logger)
    {
        _authenticatedClient = authenticatedClient;
        _apiUris = apiUris;
        _logger = logger;
    }

    public async Task<AssetUnwatermarkResult> UnwatermarkAssetAsync(string assetId, CancellationToken cancellationToken)
    {
        // The anonymous type's property name becomes the JSON key, so "a1" serializes to
        // {"asset_ids":["a1"]}.
        var requestJson = JsonConvert.SerializeObject(new { asset_ids = new[] { assetId } });

        try
        {
            var responseJson = await Unwatermarks
                .PostAsync(new ObjectContentJson(requestJson), cancellationToken)
                .ConfigureAwait(false);

            return ParseResponse(assetId, responseJson);
        }
        catch (HttpClientException httpException)
        {
            var errorResponse = TryReadError(httpException);
            _logger.Warning(httpException,
                "Unwatermark request failed for asset {AssetId} with status {StatusCode} and code {ErrorCode}", assetId,
                httpException.StatusCode, errorResponse?.ErrorCode);
            // The status, the server error code and the retry delay all travel in the Failed
            // result; the error code is null when the body is missing or unreadable.
            return Failed(httpException.StatusCode, errorResponse?.ErrorCode, httpException.RetryAfter);
        }
        catch (HttpRequestException httpRequestException)
        {
            _logger.Warning(httpRequestException, "Unwatermark request could not reach the asset library for asset {AssetId}", assetId);
            // Status 0 marks that no HTTP response was received.
            return Failed(0);
        }
        catch (OperationCanceledException operationCanceledException) when (!cancellationToken.IsCancellationRequested)
        {
            _logger.Warning(operationCanceledException, "Unwatermark request timed out for asset {AssetId}", assetId);
            return Failed(0);
        }
        catch (JsonException jsonException)
        {
            _logger.Warning(jsonException, "Unwatermark response for asset {AssetId} was not valid JSON", assetId);
            return new AssetUnwatermarkResult { Outcome = AssetUnwatermarkOutcome.Unknown };
        }
    }

    private AssetUnwatermarkResult ParseResponse(string assetId, string responseJson)
    {
        var response = JsonConvert.DeserializeObject<UnwatermarkResponse>(responseJson);
        var results = response?.Results;
        // Prefers the entry whose AssetId matches exactly and case-sensitively, and otherwise
        // takes the first entry; a null response, a null list or an empty list gives null.
        var result = results?.FirstOrDefault(r => string.Equals(r.AssetId, assetId, StringComparison.Ordinal))
                     ?? results?.FirstOrDefault();

        if (result == null)
        {
            _logger.Warning("Unwatermark response for asset {AssetId} contained no results", assetId);
            return new AssetUnwatermarkResult { Outcome = AssetUnwatermarkOutcome.Unknown };
        }

        var outcome = ToOutcome(result.Outcome);
        // An Unknown outcome is still returned with its rendition; only a warning is logged.
        if (outcome == AssetUnwatermarkOutcome.Unknown)
        {
            _logger.Warning("Unwatermark response for asset {AssetId} carried unrecognized outcome {Outcome}", assetId,
                result.Outcome);
        }

        return new AssetUnwatermarkResult { Outcome = outcome, Rendition = ToRendition(result.Rendition) };
    }

    private static AssetUnwatermarkOutcome ToOutcome(string outcome)
    {
        // Lower-casing makes the match case-insensitive, so "Removed" maps to Removed; null or any
        // other text maps to Unknown.
        return outcome?.ToLowerInvariant() switch
        {
            OutcomeRemoved => AssetUnwatermarkOutcome.Removed,
            OutcomeAlreadyClean => AssetUnwatermarkOutcome.AlreadyClean,
            OutcomeNotReady => AssetUnwatermarkOutcome.NotReady,
            _ => AssetUnwatermarkOutcome.Unknown
        };
    }

    private static AssetUnwatermarkRendition ToRendition(RenditionJson rendition)
    {
        // A missing rendition leaves Rendition null on the result.
        if (rendition == null)
        {
            return null;
        }

        return new AssetUnwatermarkRendition
        {
            RenditionId = rendition.RenditionId,
            Url = rendition.Url,
            Checksum = rendition.Checksum,
            DurationMs = rendition.DurationMs
        };
    }

    private static AssetUnwatermarkResult Failed(int statusCode, string errorCode = null, TimeSpan? retryAfter = null)
    {
        return new AssetUnwatermarkResult
        {
            Outcome = AssetUnwatermarkOutcome.Failed,
            StatusCode = statusCode,
            ErrorCode = errorCode,
            RetryAfter = retryAfter
        };
    }

    private static UnwatermarkErrorResponse TryReadError(HttpClientException exception)
    {
        // The body is read from the exception's Data under "ResponseBody"; a missing, non-string
        // or blank value yields null.
        var body = exception.Data["ResponseBody"] as string;
        if (string.IsNullOrWhiteSpace(body))
        {
            return null;
        }

        try
        {
            // Unparseable JSON is swallowed as null, so the warning and the Failed result still go
            // ahead.
            return JsonConvert.DeserializeObject<UnwatermarkErrorResponse>(body);
        }
        catch (JsonException)
        {
            return null;
        }
    }
}
