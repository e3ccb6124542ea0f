using System;
using Zaldaren.Configuration;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    /// <summary>
    /// One 360 server environment (production or staging, global or EU): the API gateway the
    /// relative endpoints, uploads and thumbnails resolve against. The gateway address can be
    /// overridden like the services' ("api-gateway" in the API URI settings).
    /// </summary>
    internal sealed class Environment
    {
        private const string GatewayServiceName = "api-gateway";

        public static readonly Environment Production = new Environment(nameof(Production), useStage: false, isEu: false);
        public static readonly Environment ProductionEu = new Environment(nameof(ProductionEu), useStage: false, isEu: true);
        public static readonly Environment Staging = new Environment(nameof(Staging), useStage: true, isEu: false);
        public static readonly Environment StagingEu = new Environment(nameof(StagingEu), useStage: true, isEu: true);

        private readonly Uri defaultBaseAddress;

        private Environment(string name, bool useStage, bool isEu)
        {
            Name = name;
            defaultBaseAddress = new Uri(ApiUrlBuilder.Build("api", "/", useStage, isEu));
        }

        public string Name { get; }

        public Uri BaseAddress =>
            Zaldaren.Configuration.Instances.ApiUriSettingsService != null &&
            Zaldaren.Configuration.Instances.ApiUriSettingsService.TryGetServiceOverride(GatewayServiceName, out var overrideUri)
                ? overrideUri
                : defaultBaseAddress;

        /// <summary>No subscription validation key is held here.</summary>
        public string SubscriptionValidationKey => null;
    }
}
