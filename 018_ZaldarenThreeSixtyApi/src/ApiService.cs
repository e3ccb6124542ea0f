/*
 * Describes one API service by its name, hosting, subdomain, route prefixes and endpoint names,
 * all fixed once construction finishes.
 */
using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.Api
{
    public sealed class ApiService
    {
        public ApiService(
            string name,
            ApiServiceHosting hosting,
            string subdomain,
            IReadOnlyList<string> routePrefixes,
            IReadOnlyList<string> endpointNames)
        {
            this.Name = name;
            this.Hosting = hosting;
            this.Subdomain = subdomain;
            // Both lists are copied before wrapping, so later edits to the caller's lists never
            // show here; a null list throws.
            this.RoutePrefixes = new List<string>(routePrefixes).AsReadOnly();
            EndpointNames = new List<string>(endpointNames).AsReadOnly();

        }
        public string Name { get; }
        public ApiServiceHosting Hosting { get; }
        public string Subdomain { get; }
        public IReadOnlyList<string> RoutePrefixes { get; }
        public IReadOnlyList<string> EndpointNames { get; }

        /// <summary>
        /// Joins with no separator: "orders" and "/v2" give "orders/v2".
        /// </summary>
        public static string GetOverrideName(string serviceName, string routePrefix) => serviceName + routePrefix;
    }
}
