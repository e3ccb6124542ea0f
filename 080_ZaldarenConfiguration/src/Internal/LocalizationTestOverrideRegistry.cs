using Zaldaren.Configuration.Subscriptions;
using Newtonsoft.Json;

namespace Zaldaren.Configuration.Internal;

/// <summary>
/// Keeps the localization test overrides as one JSON value in the channel settings.
/// </summary>
internal sealed class LocalizationTestOverrideRegistry : FeatureFlagRegistry, ILocalizationTestOverrideRegistry
{
    private const string RegistryKey = @"LocalizationTestOverrides\Data";

    public LocalizationTestOverrideRegistry(ICommonChannelSettings settings)
        : base(settings)
    {
    }

    /// <summary>The stored overrides; empty ones when nothing is stored.</summary>
    public LocalizationTestOverrideData Read()
    {
        var rawValue = GetRawValue(RegistryKey);
        return string.IsNullOrEmpty(rawValue)
            ? new LocalizationTestOverrideData()
            : JsonConvert.DeserializeObject<LocalizationTestOverrideData>(rawValue) ?? new LocalizationTestOverrideData();
    }

    public void Write(LocalizationTestOverrideData data)
    {
        SetRawValue(RegistryKey, JsonConvert.SerializeObject(data, Formatting.None));
    }

    public void Clear()
    {
        Delete(RegistryKey);
    }
}
