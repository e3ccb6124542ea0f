namespace Zaldaren.Enums;

/// <summary>
/// Localized labels for the BlendMode values.
/// </summary>
public static class BlendModeInfo
{
    public static string GetDescription(this BlendMode blendMode) =>
        DataModelEnumDescription.Describe<DataModel.Enums.BlendMode>(blendMode, DataModel.Enums.BlendModeInfo.GetDescription);
}
