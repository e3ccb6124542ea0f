namespace Zaldaren.Configuration.Internal;

/// <summary>
/// Implementation of <see cref="ICommonSettings" /> that uses the Windows Registry to persist data.
/// </summary>
internal sealed class CommonRegistrySettings : RegistrySettingsBase, ICommonSettings
{
    /// <summary>
    /// Initializes a new instance of the <see cref="CommonRegistrySettings"/> class using the default registry path.
    /// </summary>
    public CommonRegistrySettings(IRegistryUtils registryUtils)
        : base(RegistryHelper.CommonSettingsRegistryPath, registryUtils)
    {
    }
}
