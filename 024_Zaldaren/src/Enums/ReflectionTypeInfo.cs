namespace Zaldaren.Enums;

/// <summary>
/// Localized labels for the ReflectionType values.
/// </summary>
public static class ReflectionTypeInfo
{
    public static string GetDescription(this ReflectionType reflectionType) =>
        DataModelEnumDescription.Describe<DataModel.Enums.ReflectionType>(reflectionType, DataModel.Enums.ReflectionTypeInfo.GetDescription);
}
