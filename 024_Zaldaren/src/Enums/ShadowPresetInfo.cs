namespace Zaldaren.Enums;

/// <summary>
/// Localized labels for the ShadowPreset values.
/// </summary>
public static class ShadowPresetInfo
{
    public static string GetDescription(this ShadowPreset shadowPreset) =>
        DataModelEnumDescription.Describe<DataModel.Enums.ShadowPreset>(shadowPreset, DataModel.Enums.ShadowPresetInfo.GetDescription);
}
