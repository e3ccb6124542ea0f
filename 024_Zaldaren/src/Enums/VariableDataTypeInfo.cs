namespace Zaldaren.Enums;

/// <summary>
/// Localized labels for the VariableDataType values.
/// </summary>
public static class VariableDataTypeInfo
{
    public static string GetDescription(this VariableDataType variableDataType) =>
        DataModelEnumDescription.Describe<DataModel.Enums.VariableDataType>(variableDataType, DataModel.Enums.VariableDataTypeInfo.GetDescription);
}
