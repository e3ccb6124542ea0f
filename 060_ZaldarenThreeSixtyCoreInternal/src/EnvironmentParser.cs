using System;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    /// <summary>
    /// Tells the 360 environment from the address of the server that issued a token, by the host
    /// names the API URL builder gives: ".eu" after the service name for the EU servers, the
    /// staging domain for staging. Any other address counts as production.
    /// </summary>
    internal static class EnvironmentParser
    {
        private const string StagingDomainSuffix = ".zaldaren.zone.example";

        public static Environment LoadEnvironmentFromTokenIssuer(string tokenIssuer)
        {
            if (!Uri.TryCreate(tokenIssuer, UriKind.Absolute, out var uri))
            {
                return Environment.Production;
            }

            var host = uri.Host.ToLowerInvariant();
            var isStage = host.EndsWith(StagingDomainSuffix, StringComparison.Ordinal);
            var isEu = host.Contains(".eu.zaldaren.");
            return isStage
                ? isEu ? Environment.StagingEu : Environment.Staging
                : isEu ? Environment.ProductionEu : Environment.Production;
        }
    }
}
