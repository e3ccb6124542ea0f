/*
 * Registers a configuration source whose Build hands the HKCU registry provider the registry
 * access object, registry path, key map and logger captured at construction. Nothing is read here;
 * each Build call creates a new provider from the same four values.
 */
using System.Collections.Generic;
using Zaldaren.Configuration.Internal;
using Zaldaren.Doubles.Win32;
using Microsoft.Extensions.Configuration;
using Serilog;

namespace Zaldaren.UserSettings.Internal
{
    /// <summary>
    ///     A source that loads values from the total set of subkeys found under HKCU within the supplied prefix.
    /// </summary>
    internal sealed class HkcuRegistryConfigurationSource : IConfigurationSource
    {
        private readonly IRegistryUtils registryUtils;
        private readonly string registryPath;
        private readonly IReadOnlyDictionary<string, string> keyMap;
        private readonly ILogger logger;

        public HkcuRegistryConfigurationSource(
            IRegistryUtils registryUtils,
            string registryPath,
            IReadOnlyDictionary<string, string> keyMap,
            ILogger logger)
        {
            this.registryUtils = registryUtils;
            this.registryPath = registryPath;
            this.keyMap = keyMap;
            this.logger = logger;
        }

        /// <inheritdoc />
        public IConfigurationProvider Build(IConfigurationBuilder builder)
        {
            // The builder argument is not used, so the provider depends only on the constructor
            // values, and two Build calls return separate providers that share one key map.
            return new HkcuRegistryConfigurationProvider(registryUtils, registryPath, keyMap, logger);
        }
    }
}
