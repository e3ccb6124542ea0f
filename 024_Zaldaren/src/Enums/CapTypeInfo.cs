namespace Zaldaren.Enums;

/// <summary>
/// Localized labels for the CapType values.
/// </summary>
public static class CapTypeInfo
{
    public static string GetDescription(this CapType capType) =>
        DataModelEnumDescription.Describe<DataModel.Enums.CapType>(capType, DataModel.Enums.CapTypeInfo.GetDescription);
}
