namespace Zaldaren.Configuration.Internal;

/// <summary>
/// Registry settings of this product on this channel, under RegistryHelper.ProductSettingsRegistryPath.
/// </summary>
internal sealed class ProductChannelRegistrySettings : RegistrySettingsBase, IProductChannelSettings
{
    public ProductChannelRegistrySettings(IRegistryUtils registryUtils)
        : base(RegistryHelper.ProductSettingsRegistryPath, registryUtils)
    {
    }
}
