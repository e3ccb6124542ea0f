/*
 * Reads the "http" section of the application configuration and exposes its optional response
 * timeout as a TimeSpan.
 */
using System;
using System.Configuration;
using Zaldaren.ThreeSixty.Api;


namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class HttpConfigurationSection : ConfigurationSection, IHttpConfiguration
    {
        public const string SectionName = "http";

        private const string ResponseTimeoutAttributeName = "responseTimeoutMilliseconds";

        public TimeSpan? ResponseTimeout
        {
            get
            {
                if (ResponseTimeoutMilliseconds is null)
                {
                    return null;
                }

                return TimeSpan.FromMilliseconds(ResponseTimeoutMilliseconds.Value);
            }
        }

        /// <summary>
        /// The attribute text is parsed on each read. A missing or non-integer value yields null,
        /// so ResponseTimeout is null rather than zero, while "30000" becomes 30 seconds.
        /// </summary>
        [ConfigurationProperty(ResponseTimeoutAttributeName, IsRequired = false)]
        private int? ResponseTimeoutMilliseconds =>
            int.TryParse(this[ResponseTimeoutAttributeName]?.ToString(), out var responseTimeoutMilliseconds)
            ? (int?)responseTimeoutMilliseconds
            : null;
    }
}
