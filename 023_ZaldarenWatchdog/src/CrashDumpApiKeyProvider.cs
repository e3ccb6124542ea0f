/*
 * Picks the crash dump API key for an upload context and checks whether an upload URI is the
 * expected destination. GetKey returns null unless the context is enabled. IsUploadDestination
 * matches against WatchdogUploadContext.ServiceSetting when it is set, and otherwise against the
 * fixed stage or production host.
 */
using System;

namespace Zaldaren.Watchdog;

internal static class CrashDumpApiKeyProvider
{
    private const string StageKey = "<STAGE_API_KEY>";
    private const string ProductionKey = "<PRODUCTION_API_KEY>";
    private const string StageUploadHost = "crash-dumps-stage.example";
    private const string ProductionUploadHost = "crash-dumps.example";

    public static string GetKey(WatchdogUploadContext context)
    {
        // A null context, or one whose IsEnabled is false or null, yields null, so callers get no
        // key.
        if (context?.IsEnabled != true)
        {
            return null;
        }

        return context.UseStage ? StageKey : ProductionKey;
    }

    public static bool IsUploadDestination(Uri uploadUri, bool useStage)
    {
        // With the service set to one on this machine, its own root is the upload destination.
        if (WatchdogUploadContext.ServiceSetting is { } service)
        {
            // Scheme, host and port must equal the service's, the path must be exactly "/", and
            // there must be no query.
            return uploadUri is { IsAbsoluteUri: true }
                && uploadUri.GetLeftPart(UriPartial.Authority) == service.GetLeftPart(UriPartial.Authority)
                && uploadUri.AbsolutePath == "/"
                && string.IsNullOrEmpty(uploadUri.Query);
        }

        var expectedHost = useStage ? StageUploadHost : ProductionUploadHost;
        // Requires https on its default port 443, a case-insensitive host match, the root path, no
        // query, and no user info or fragment.
        return IsHttpsEndpoint(uploadUri)
            && uploadUri.IsDefaultPort
            && string.Equals(uploadUri.Host, expectedHost, StringComparison.OrdinalIgnoreCase)
            && uploadUri.AbsolutePath == "/"
            && string.IsNullOrEmpty(uploadUri.Query);
    }

    /// <summary>
    /// Null or relative URIs return false before Scheme is read, because reading Scheme on a
    /// relative Uri throws.
    /// </summary>
    private static bool IsHttpsEndpoint(Uri uri)
        => uri is not null
            && uri.IsAbsoluteUri
            && uri.Scheme == Uri.UriSchemeHttps
            && string.IsNullOrEmpty(uri.UserInfo)
            && string.IsNullOrEmpty(uri.Fragment);
}
