namespace Zaldaren.Enums;

/// <summary>
/// Localized labels for the SoftEdgeType values.
/// </summary>
public static class SoftEdgeTypeInfo
{
    public static string GetDescription(this SoftEdgeType softEdgeType) =>
        DataModelEnumDescription.Describe<DataModel.Enums.SoftEdgeType>(softEdgeType, DataModel.Enums.SoftEdgeTypeInfo.GetDescription);
}
