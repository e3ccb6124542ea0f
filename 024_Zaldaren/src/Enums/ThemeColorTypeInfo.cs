namespace Zaldaren.Enums;

/// <summary>
/// Localized labels for the ThemeColorType values.
/// </summary>
public static class ThemeColorTypeInfo
{
    public static string GetDescription(this ThemeColorType themeColorType) =>
        DataModelEnumDescription.Describe<DataModel.Enums.ThemeColorType>(themeColorType, DataModel.Enums.ThemeColorTypeInfo.GetDescription);
}
