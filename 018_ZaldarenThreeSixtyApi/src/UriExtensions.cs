/*
 * Extension methods that merge query parameters into a URI and append path segments, for both
 * absolute and relative URIs. ApplyParameters puts the new pairs first and keeps an existing pair
 * only when its key is not among the new keys, then rebuilds a URI of the same kind as the input.
 * When the input is a VersionedUri, the result is wrapped in a new VersionedUri with the same
 * ApiVersion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Api;

public static class UriExtensions
{
    public static Uri ApplyParameters(this Uri uri, IList<KeyValuePair<string, string>>? parameters)
    {
        // if no parameters were provided, just return the original uri
        if (parameters == null || !parameters.Any())
        {
            return uri;
        }

        // clone the new parameters passed
        var mergedParameters = new List<KeyValuePair<string, string>>(parameters);

        // collect the keys of the new parameters
        var newParametersKeys = mergedParameters.Select(kvp => kvp.Key).ToHashSet();

        // Stays -1 for absolute URIs; for relative ones it records where the query starts, so the
        // old query can be cut off when rebuilding.
        var indexOfQuery = -1;
        string query;

        if (uri.IsAbsoluteUri)
        {
            // get the partial query string from the uri
            query = uri.Query;
        }
        else
        {
            // Uri.Query throws for relative URIs, so the query is located in OriginalString
            // instead; the substring keeps its leading '?', which is stripped before splitting.
            indexOfQuery = uri.OriginalString.IndexOf("?", StringComparison.Ordinal);
            query = indexOfQuery == -1
                ? string.Empty
                : uri.OriginalString.Substring(indexOfQuery);
        }

        // convert the query to key/value pairs
        var existingParameters = query.Replace("?", string.Empty)
            .Split("&".ToCharArray(), StringSplitOptions.RemoveEmptyEntries)
            .Select(part => new KeyValuePair<string, string>(
                part.IndexOf('=') < 0 ? part : part.Substring(0, part.IndexOf('=')),
                part.IndexOf('=') < 0 ? string.Empty : part.Substring(part.IndexOf('=') + 1)
            ))
            .ToList();

        // keep the existing parameters that the new ones don't override
        mergedParameters.AddRange(existingParameters.Where(existing => !newParametersKeys.Contains(existing.Key)));

        // rebuild the query
        var mergedQuery = string.Join("&", mergedParameters.Select(kvp => kvp.Key + "=" + kvp.Value));

        Uri newUri;
        if (!uri.IsAbsoluteUri)
        {
            if (indexOfQuery == -1)
            {
                // With no existing query the whole original string is the path, so the merged
                // query is appended after it.
                indexOfQuery = uri.OriginalString.Length;
            }

            // For example, 'items?a=1&b=2' merged with a=9 gives 'items?a=9&b=2', because the old
            // a=1 is dropped and b=2 follows the new pairs.
            var pathAndQuery = uri.OriginalString.Substring(0, indexOfQuery) + "?" + mergedQuery;
            newUri = new Uri(pathAndQuery, UriKind.Relative);
        }
        else
        {
            // UriBuilder swaps in the merged query while keeping the scheme, host, path and
            // fragment of the original.
            var builder = new UriBuilder(uri)
            {
                Query = mergedQuery
            };

            newUri = builder.Uri;
        }


        // retain the api version
        if (uri is not VersionedUri versionedUri)
        {
            return newUri;
        }

        return new VersionedUri(newUri, versionedUri.ApiVersion);
    }

    public static Uri Append(this Uri uri, params string[] paths)
    {
        var absoluteUri = uri.IsAbsoluteUri
            ? uri.AbsoluteUri
            : uri.OriginalString;
        var uriKind = uri.IsAbsoluteUri
            ? UriKind.Absolute
            : UriKind.Relative;

        return new Uri(
            paths.Aggregate(
                absoluteUri,
                (current, path) => current.TrimEnd('/') + "/" + path.TrimStart('/')
            ),
            uriKind
        );
    }

    public static VersionedUri Append(this VersionedUri uri, params string[] paths)
    {
        // Casting to Uri selects the general overload, after which the version is reattached.
        var newUri = Append((Uri)uri, paths);
        return new VersionedUri(newUri, uri.ApiVersion);
    }

    public static VersionedUri ApplyParameters(
        this VersionedUri uri,
        IDictionary<string, string>? parameters
    )
    {
        // Dictionary entries become a list for the general overload; null stays null, which leaves
        // the URI unchanged.
        var receivedParameters = parameters == null
            ? null
            : parameters.ToList();
        var newUri = ApplyParameters(uri, receivedParameters);

        return new VersionedUri(newUri, uri.ApiVersion);
    }

    public static VersionedUri Version(this Uri uri, byte version)
    {
        return new VersionedUri(uri, version);
    }
}
