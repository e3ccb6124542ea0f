namespace Zaldaren.Enums;

/// <summary>
/// Localized labels for the SeekMode values.
/// </summary>
public static class SeekModeInfo
{
    public static string GetDescription(this SeekMode seekMode) =>
        DataModelEnumDescription.Describe<DataModel.Enums.SeekMode>(seekMode, DataModel.Enums.SeekModeInfo.GetDescription);
}
