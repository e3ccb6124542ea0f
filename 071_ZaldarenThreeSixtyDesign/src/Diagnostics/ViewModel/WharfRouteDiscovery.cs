/*
 * Finds local development services behind the reverse proxy so that API rows can be pointed at
 * them. DiscoverAsync reads the proxy's raw router and service JSON and keeps enabled TLS routers
 * whose target service runs locally. It turns each router's host rule into HTTPS routes named
 * after the service and drops services that map to more than one host. WharfApiRoute then decides
 * which override rows a route serves and builds each row's URI from the route's host plus a
 * per-service upstream path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Zaldaren.ThreeSixty.Design.Diagnostics.ViewModel
{
    public sealed class WharfApiRoute
    {
        public WharfApiRoute(string serviceName, Uri overrideUri)
        {
            ServiceName = serviceName;
            OverrideUri = overrideUri;
        }

        public string ServiceName { get; }
        public Uri OverrideUri { get; }

        /// <summary>
        /// A row matches only if it has a known upstream path and the same name. A route named
        /// team-slides also covers the team-slides/team-slides and team-slides/backups rows.
        /// </summary>
        public bool Matches(IApiServiceOverrideViewModel row)
            => GetUpstreamPath(row.ServiceName) is not null
                && (row.ServiceName == ServiceName || (ServiceName == "team-slides" && row.ServiceName is "team-slides/team-slides" or "team-slides/backups"));

        /// <summary>
        /// Keeps the route's scheme and host and replaces the path: host h with row
        /// team-slides/backups gives scheme https, host h, path /kong/backups. Rows that Matches
        /// rejects for lacking a path throw here.
        /// </summary>
        public Uri GetOverrideUri(IApiServiceOverrideViewModel row)
            => new UriBuilder(OverrideUri) { Path = GetUpstreamPath(row.ServiceName) ?? throw new InvalidOperationException("Unsupported Wharf upstream path.") }.Uri;

        /// <summary>
        /// Null means the row has no known upstream; storyline-cloud-manager maps to an empty path,
        /// which is the host root.
        /// </summary>
        private static string? GetUpstreamPath(string rowName) => rowName switch
        {
            "ai-connect" or "ai-connect-learner" or "360-subscriptions" or "growth" or "orca-api" => "/api",
            "360-course-translations" => "/public",
            "id-mapper" => "/v1/avatars",
            "team-slides/team-slides" or "team-slides" => "/kong",
            "team-slides/backups" => "/kong/backups",
            "storyline-cloud-manager" => string.Empty,
            _ => null,
        };
    }

    public sealed partial class WharfRouteDiscovery : IWharfRouteDiscovery, IDisposable
    {
        private HttpClient client;
        /// <summary>
        /// The instance owns the client from here on, and Dispose disposes it.
        /// </summary>
        public WharfRouteDiscovery(HttpClient client) => this.client = client;

        private const string ApiOrigin = "https://traefik.dev.example";
        /// <summary>
        /// Caps the number of distinct routes found; it is checked before ambiguous services are
        /// dropped.
        /// </summary>
        private const int MaximumLocalServices = 32;
        private const int HexByteDigits = 2;
        private const int OctalByteDigits = 3;
        private const int ShortUnicodeDigits = 4;
        private const int LongUnicodeDigits = 8;
        private const int OctalRadix = 8;
        private const int HexadecimalRadix = 16;
        /// <summary>
        /// Matches a whole predicate Host(...) or HostRegexp(...), allowing whitespace inside the
        /// parentheses. The argument is either a backtick raw string or a double-quoted string
        /// whose backslash escapes are left for DecodeGoString.
        /// </summary>
        private static readonly Regex HostMatcher = new(
            @"^(?<matcher>Host|HostRegexp)\(\s*(?:`(?<raw>[^`]*)`|""(?<quoted>(?:\\.|[^""\\])*)"")\s*\)$",
            RegexOptions.CultureInvariant);

        public void Dispose() => client.Dispose();

        public async Task<IReadOnlyList<WharfApiRoute>> DiscoverAsync(CancellationToken cancellationToken)
        {
            using var response = await client.GetAsync($"{ApiOrigin}/api/rawdata", cancellationToken).ConfigureAwait(false);
            response.EnsureSuccessStatusCode();

            var raw = JObject.Parse(await response.Content.ReadAsStringAsync().ConfigureAwait(false));
            // A missing or non-object section counts as empty, giving no routes instead of an
            // error.
            var routers = raw["routers"] as JObject ?? new JObject();
            var services = raw["services"] as JObject ?? new JObject();
            // Holds full service keys, including the @provider suffix, in the same form
            // GetServiceReference builds.
            var localServices = new HashSet<string>(services.Properties().Where(IsLocalService).Select(service => service.Name), StringComparer.Ordinal);

            // Routers need an enabled status and a tls object. Identical service and host pairs
            // produced by several routers collapse to one.
            var routes = routers.Properties()
                .Where(router => (string?)router.Value["status"] == "enabled"
                    && router.Value["tls"] is JObject
                    && localServices.Contains(GetServiceReference(router)))
                .SelectMany(CreateRoutes)
                .GroupBy(route => (route.ServiceName, route.OverrideUri))
                .Select(group => group.First())
                .ToList();

            if (routes.Count > MaximumLocalServices)
                throw new InvalidDataException("Too many local Wharf services.");

            // A service that reached two or more hosts is left out entirely; foo on hosts a and b
            // yields nothing for foo.
            return routes
                .GroupBy(route => route.ServiceName, StringComparer.Ordinal)
                .Where(group => group.Count() == 1)
                .Select(group => group.Single())
                .ToList();
        }

        private static IEnumerable<WharfApiRoute> CreateRoutes(JProperty router)
        {
            var serviceReference = GetServiceReference(router);
            // For example, app-foo@docker becomes foo, while app-foo@file stays app-foo, because
            // the prefix is stripped only for the docker provider.
            var serviceSeparator = serviceReference.LastIndexOf('@');
            var serviceName = serviceSeparator < 0 ? serviceReference : serviceReference.Substring(0, serviceSeparator);
            if (GetProviderName(serviceReference) is "docker" && serviceName.StartsWith("app-", StringComparison.Ordinal))
                serviceName = serviceName.Substring("app-".Length);

            return GetHosts((string?)router.Value["rule"] ?? string.Empty, serviceName)
                .Select(host => new WharfApiRoute(serviceName, new UriBuilder(Uri.UriSchemeHttps, host).Uri));
        }

        private static IEnumerable<string> GetHosts(string rule, string serviceName)
        {
            var hosts = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            // Every alternative must be a Host predicate or the one accepted HostRegexp form. Any
            // other predicate, such as a path match or a combined rule, rejects the whole rule, so
            // that router gives no hosts.
            foreach (var predicate in rule.Split(new[] { "||" }, StringSplitOptions.None))
            {
                var match = HostMatcher.Match(predicate.Trim());
                if (!match.Success) return Array.Empty<string>();

                // Raw strings drop carriage returns. A quoted string that fails to decode gives
                // null and rejects the rule.
                var pattern = match.Groups["raw"].Success
                    ? match.Groups["raw"].Value.Replace("\r", string.Empty)
                    : DecodeGoString(match.Groups["quoted"].Value);
                if (pattern is null) return Array.Empty<string>();

                if (match.Groups["matcher"].Value == "Host")
                {
                    // A plain Host needs text that Uri.CheckHostName recognizes as a DNS name or
                    // an IP address.
                    if (Uri.CheckHostName(pattern) == UriHostNameType.Unknown) return Array.Empty<string>();
                    hosts.Add(pattern);
                }
                else if (Uri.CheckHostName(serviceName) == UriHostNameType.Dns
                    && pattern == $@"{serviceName}\..*")
                {
                    // Only a regex of the exact form name\..* with a DNS-valid service name
                    // reaches here, and it maps to the service name under a fixed suffix.
                    hosts.Add($"{serviceName}.dev.example");
                }
                else return Array.Empty<string>();
            }

            return hosts;
        }

        private static bool IsLocalService(JProperty service)
        {
            // Every server needs an absolute http or https URL, and unless the provider is docker
            // it must point at loopback or host.docker.internal. A service with no servers is not
            // local.
            var servers = service.Value["loadBalancer"]?["servers"] as JArray;
            return (string?)service.Value["status"] == "enabled"
                && servers?.Count > 0
                && servers.All(server => Uri.TryCreate((string?)server["url"], UriKind.Absolute, out var uri)
                    && uri.Scheme is "http" or "https"
                    && (GetProviderName(service.Name) is "docker" || uri.IsLoopback || uri.Host is "host.docker.internal"));
        }

        private static string GetServiceReference(JProperty router)
        {
            var service = (string?)router.Value["service"] ?? string.Empty;
            // A bare service name takes the router's provider: router web@docker with service
            // app-foo gives app-foo@docker.
            return service.IndexOf('@') < 0 ? $"{service}@{GetProviderName(router.Name)}" : service;
        }

        private static string GetProviderName(string resourceName)
        {
            // Returns the text after the last @, or empty when there is none; foo@file gives file.
            var index = resourceName.LastIndexOf('@');
            return index < 0 ? string.Empty : resourceName.Substring(index + 1);
        }
    

        /// <summary>
        /// Decodes the body of a Go interpreted string literal (the rule syntax of the router):
        /// the one-letter escapes, octal \NNN, \xNN, \uNNNN and \UNNNNNNNN. An unknown or short
        /// escape gives null.
        /// </summary>
        private static string? DecodeGoString(string quoted)
        {
            // Bytes are gathered and decoded as UTF-8 at the end, so consecutive byte escapes such
            // as \xc3\xa9 can together form one character.
            var bytes = new List<byte>();
            for (var i = 0; i < quoted.Length; i++)
            {
                var c = quoted[i];
                if (c != '\\')
                {
                    bytes.AddRange(System.Text.Encoding.UTF8.GetBytes(c.ToString()));
                    continue;
                }

                // A lone trailing backslash is an incomplete escape.
                if (++i >= quoted.Length) return null;
                switch (quoted[i])
                {
                    case 'a': bytes.Add(7); break;
                    case 'b': bytes.Add(8); break;
                    case 'f': bytes.Add(12); break;
                    case 'n': bytes.Add(10); break;
                    case 'r': bytes.Add(13); break;
                    case 't': bytes.Add(9); break;
                    case 'v': bytes.Add(11); break;
                    case '\\': bytes.Add((byte)'\\'); break;
                    case '"': bytes.Add((byte)'"'); break;
                    case 'x':
                        // i is left on the last hex digit so that the loop's increment moves past
                        // it.
                        if (!TryReadNumber(quoted, i + 1, 2, 16, out var hexByte)) return null;
                        bytes.Add((byte)hexByte);
                        i += 2;
                        break;
                    case 'u':
                    case 'U':
                        var digits = quoted[i] == 'u' ? 4 : 8;
                        // Code points above the Unicode range and surrogate values are rejected
                        // before ConvertFromUtf32, which would throw on them.
                        if (!TryReadNumber(quoted, i + 1, digits, 16, out var codePoint)
                            || codePoint > 0x10FFFF || (codePoint >= 0xD800 && codePoint <= 0xDFFF)) return null;
                        bytes.AddRange(System.Text.Encoding.UTF8.GetBytes(char.ConvertFromUtf32(codePoint)));
                        i += digits;
                        break;
                    default:
                        // Any other character must start exactly three octal digits, read from i
                        // itself, so i moves by two. \377 is 255, and \400 (256) is rejected.
                        if (!TryReadNumber(quoted, i, 3, 8, out var octalByte) || octalByte > 255) return null;
                        bytes.Add((byte)octalByte);
                        i += 2;
                        break;
                }
            }

            return System.Text.Encoding.UTF8.GetString(bytes.ToArray());
        }

        private static bool TryReadNumber(string text, int start, int length, int radix, out int value)
        {
            value = 0;
            // With too few characters left, this fails instead of reading a shorter number.
            if (start + length > text.Length) return false;
            for (var i = start; i < start + length; i++)
            {
                // For radix 8 a non-digit gives a value below 0 or above 7, which the range check
                // rejects. For example, 377 gives 3*64 + 7*8 + 7 = 255.
                var digit = radix == 8 ? text[i] - '0' : Uri.IsHexDigit(text[i]) ? Uri.FromHex(text[i]) : -1;
                if (digit < 0 || digit >= radix) return false;
                value = value * radix + digit;
            }

            return true;
        }
    }
}
