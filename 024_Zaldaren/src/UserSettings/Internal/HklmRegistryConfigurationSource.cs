/*
 * Plugs a registry-backed provider into the configuration builder. Each Build call creates a new
 * HklmRegistryConfigurationProvider from the registry helper, path, key map and logger this source
 * was constructed with.
 */
using System.Collections.Generic;
using Zaldaren.Configuration.Internal;
using Microsoft.Extensions.Configuration;
using Microsoft.Win32;
using Serilog;

namespace Zaldaren.UserSettings.Internal;

internal sealed class HklmRegistryConfigurationSource(
    IRegistryUtils registryUtils,
    string registryPath,
    IReadOnlyDictionary<string, string> keyMap,
    ILogger logger) : IConfigurationSource
{
    public IConfigurationProvider Build(IConfigurationBuilder builder)
    {
        return new HklmRegistryConfigurationProvider(registryUtils, registryPath, keyMap, logger);
    }
}
