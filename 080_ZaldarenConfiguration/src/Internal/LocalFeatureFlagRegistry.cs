namespace Zaldaren.Configuration.Internal;

/// <summary>
/// The feature-flag overrides set on this machine, one "True"/"False" value per flag under the
/// channel settings' RegistryPath sub key.
/// </summary>
internal class LocalFeatureFlagRegistry : FeatureFlagRegistry, ILocalFeatureFlagRegistry
{
    public LocalFeatureFlagRegistry(ICommonChannelSettings settings)
        : base(settings)
    {
    }

    protected virtual string RegistryPath => "FeatureFlags";

    public bool? GetValue(string key)
    {
        return bool.TryParse(GetRawValue($@"{RegistryPath}\{key}"), out var value) ? value : null;
    }

    public void SetValue(string key, bool? value)
    {
        if (value is null)
        {
            Delete($@"{RegistryPath}\{key}");
        }
        else
        {
            SetRawValue($@"{RegistryPath}\{key}", value.Value.ToString());
        }
    }
}
