namespace Zaldaren.Enums;

/// <summary>
/// Localized labels for the ShadowPresetGroup values.
/// </summary>
public static class ShadowPresetGroupInfo
{
    public static string GetDescription(this ShadowPresetGroup shadowPresetGroup) =>
        DataModelEnumDescription.Describe<DataModel.Enums.ShadowPresetGroup>(shadowPresetGroup, DataModel.Enums.ShadowPresetGroupInfo.GetDescription);
}
