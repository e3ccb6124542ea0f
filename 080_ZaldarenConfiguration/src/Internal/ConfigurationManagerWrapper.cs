using System.Configuration;

namespace Zaldaren.Configuration.Internal;

/// <summary>
/// Implements <see cref="IConfigurationManager"/> by wrapping the static <see cref="ConfigurationManager"/> class.
/// </summary>
internal sealed class ConfigurationManagerWrapper : IConfigurationManager
{
    /// <inheritdoc />
    public string? GetValue(string key) => ConfigurationManager.AppSettings[key];
}
