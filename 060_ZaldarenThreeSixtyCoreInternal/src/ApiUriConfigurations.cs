/*
 * Exposes API URI and service override settings as JSON and applies edited JSON back. Reads
 * combine the default and effective URIs from apiUris with per-name settings held by
 * apiUriSettingsService, and both directions go through the one serializer built in the
 * constructor. For URIs, only the logger flag is written back. For services, the whole batch is
 * validated before any override is stored. Then, for services that just got per-prefix entries,
 * the service-level override is copied onto unset per-prefix keys and cleared.
 */
using System;
using System.Collections.Generic;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Api;
using Zaldaren.Configuration;
using Zaldaren.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class ApiUriConfigurations : IApiUriConfigurations
    {
        private readonly IApiUriSettingsService apiUriSettingsService;
        private readonly Api.IApiUris apiUris;
        private readonly ISerializer serializer;

        public ApiUriConfigurations(IApiUriSettingsService apiUriSettingsService, Api.IApiUris apiUris)
        {
            this.apiUriSettingsService = apiUriSettingsService;
            this.apiUris = apiUris;
            serializer = new RubyCaseJsonConvertSerializer();
        }

        public Task<string> GetApiUriConfigurationsAsync()
        {
            // Only effective entries that differ from their default count as overrides. Each
            // effective key must also exist in the defaults, because the indexer throws otherwise.
            var defaultUris = apiUris.GetDefaultUris();
            var overriddenUris = apiUris.GetEffectiveUris()
                .Where(kv => !defaultUris[kv.Key].Equals(kv.Value))
                .ToDictionary(kv => kv.Key, kv => kv.Value);

            var apiUriConfigurations = defaultUris.Select(defaultUri =>
            {
                overriddenUris.TryGetValue(defaultUri.Key, out var overrideUri);

                // Each field is filled only where that part differs. For example, an effective URI
                // with the default string but version 3 instead of 2 gives an empty
                // OverrideUriValue and an OverrideApiVersion of 3.
                var result = new ApiUriConfiguration
                {
                    ApiName = defaultUri.Key,
                    DefaultUriValue = defaultUri.Value.OriginalString,
                    DefaultApiVersion = defaultUri.Value.ApiVersion,
                    OverrideUriValue = overrideUri is not null && overrideUri.OriginalString != defaultUri.Value.OriginalString
                        ? overrideUri.OriginalString
                        : string.Empty,
                    OverrideApiVersion = overrideUri is not null && overrideUri.ApiVersion != defaultUri.Value.ApiVersion
                        ? overrideUri.ApiVersion
                        : default(byte?)
                };
                result.LoggerEnabled = apiUriSettingsService.GetLoggerEnabled(defaultUri.Key);
                return result;
            }).ToList();

            return Task.FromResult(serializer.Serialize(apiUriConfigurations));
        }

        public Task SetApiUriConfigurationsAsync(string apiUriConfigurationsJson)
        {
            // Only LoggerEnabled is applied, so URI and version override fields in the JSON are
            // ignored. Entries with a null flag leave the stored setting unchanged.
            var apiUriConfigurations = serializer.Deserialize<List<ApiUriConfiguration>>(apiUriConfigurationsJson);

            foreach (var apiUriConfig in apiUriConfigurations)
            {
                if (apiUriConfig.LoggerEnabled.HasValue)
                {
                    apiUriSettingsService.SetLoggerEnabled(apiUriConfig.ApiName, apiUriConfig.LoggerEnabled.Value);
                }
            }
            return Task.FromResult(true);
        }

        public Task<string> GetApiServiceConfigurationsAsync()
        {
            var defaultUris = apiUris.GetDefaultUris();
            // Centrally hosted services are left out. Sorting by ordinal name makes the output
            // order independent of the order that GetServices returns.
            var apiServiceConfigurations = apiUris
                .GetServices()
                .Where(service => service.Hosting != ApiServiceHosting.Central)
                .SelectMany(service => GetApiServiceConfigurations(service, defaultUris))
                .OrderBy(configuration => configuration.ServiceName, StringComparer.Ordinal)
                .ToList();
            return Task.FromResult(serializer.Serialize(apiServiceConfigurations));
        }

        private IEnumerable<ApiServiceConfiguration> GetApiServiceConfigurations(
            ApiService service,
            IReadOnlyDictionary<string, VersionedUri> defaultUris)
        {
            var origin = GetDefaultOrigin(service, defaultUris);
            var serviceOverride = GetServiceOverride(service.Name);
            // Zero prefixes also take this branch. FirstOrDefault then returns null, which
            // concatenates as nothing, so the default value is the origin alone.
            if (service.RoutePrefixes.Count < 2)
            {
                // Single prefix: emit one configuration keyed by the service name and
                // using the override stored under that same name.
                return new[]
                {
                    new ApiServiceConfiguration
                    {
                        ServiceName = service.Name,
                        DefaultUriValue = origin + service.RoutePrefixes.FirstOrDefault(),
                        OverrideUriValue = serviceOverride
                    }
                };
            }

            // Multiple prefixes: emit one configuration per prefix using the composite
            // "Name/prefix" keys, falling back to the service-level override when no
            // prefix-specific override exists.
            return service.RoutePrefixes.Select(prefix =>
            {
                // The query is lazy, so these settings lookups run when the caller enumerates it,
                // not when this method returns.
                var overrideName = ApiService.GetOverrideName(service.Name, prefix);
                var perPrefixOverride = GetServiceOverride(overrideName);
                return new ApiServiceConfiguration
                {
                    ServiceName = overrideName,
                    DefaultUriValue = origin + prefix,
                    OverrideUriValue = perPrefixOverride.Length > 0 ? perPrefixOverride : serviceOverride
                };
            });
        }

        /// <summary>
        /// Returns an empty string rather than null when nothing is stored, which the per-prefix
        /// fallback relies on through its Length check.
        /// </summary>
        private string GetServiceOverride(string overrideName)
        {
            return apiUriSettingsService.TryGetServiceOverride(overrideName, out var serviceOverride)
                ? serviceOverride.OriginalString
                : string.Empty;
        }

        public Task SetApiServiceConfigurationsAsync(string apiServiceConfigurationsJson)
        {
            var apiServiceConfigurations = serializer.Deserialize<List<ApiServiceConfiguration>>(apiServiceConfigurationsJson);
            // Every entry is checked before anything is stored, so one malformed override rejects
            // the whole batch and leaves the settings untouched. Blank values pass because they
            // mean "clear".
            var invalidNames = apiServiceConfigurations
                .Where(config => !string.IsNullOrWhiteSpace(config.OverrideUriValue)
                    && !Uri.IsWellFormedUriString(config.OverrideUriValue, UriKind.Absolute))
                .Select(config => config.ServiceName)
                .ToList();
            if (invalidNames.Any())
            {
                var exception = new ArgumentException("Invalid API service overrides");
                // All rejected names go into the exception's Data joined by commas, so two bad
                // entries A and B give "A, B".
                exception.Data["ServiceNames"] = string.Join(", ", invalidNames);
                throw exception;
            }

            foreach (var apiServiceConfig in apiServiceConfigurations)
            {
                // A blank or whitespace value becomes null, and SetServiceOverride receives null
                // to remove the stored override.
                var serviceOverride = string.IsNullOrWhiteSpace(apiServiceConfig.OverrideUriValue)
                    ? null
                    : new Uri(apiServiceConfig.OverrideUriValue, UriKind.Absolute);
                apiUriSettingsService.SetServiceOverride(apiServiceConfig.ServiceName, serviceOverride);
            }

            // For services whose per-prefix ("Name/prefix") overrides were saved, clear the
            // service-level override so the effective override is taken from the per-prefix entries.
            var savedNames = apiServiceConfigurations.Select(config => config.ServiceName).ToHashSet(StringComparer.Ordinal);
            foreach (var service in apiUris.GetServices().Where(service =>
                         service.RoutePrefixes.Any(prefix =>
                             savedNames.Contains(ApiService.GetOverrideName(service.Name, prefix)))))
            {
                // Example: service S has prefixes a and b and a service-level override U. Saving
                // only the entry for a leaves b unset, so b receives U before S's own override is
                // cleared.
                if (apiUriSettingsService.TryGetServiceOverride(service.Name, out var legacyOverride))
                {
                    // Preserve the service-level override by carrying it onto any per-prefix
                    // slot that was neither saved now nor already overridden.
                    var missingPrefixNames = service.RoutePrefixes
                        .Select(prefix => ApiService.GetOverrideName(service.Name, prefix))
                        .Where(overrideName => !savedNames.Contains(overrideName)
                            && !apiUriSettingsService.TryGetServiceOverride(overrideName, out _));
                    foreach (var overrideName in missingPrefixNames)
                    {
                        apiUriSettingsService.SetServiceOverride(overrideName, legacyOverride);
                    }
                }
                // This runs even when no service-level override existed, which leaves the
                // per-prefix entries as the only overrides for this service.
                apiUriSettingsService.SetServiceOverride(service.Name, null);
            }

            return Task.FromResult(true);
        }

        private static string GetDefaultOrigin(
            ApiService service,
            IReadOnlyDictionary<string, VersionedUri> defaultUris)
        {
            // Requires at least one endpoint name with a default entry; otherwise the index or the
            // dictionary lookup throws.
            var defaultUri = defaultUris[service.EndpointNames[0]];
            if (!defaultUri.IsAbsoluteUri)
            {
                return string.Empty;
            }
            return defaultUri.GetLeftPart(UriPartial.Authority);
        }
    }
}
