using Zaldaren.Enums;

namespace Zaldaren.Localization.Resources;

/// <summary>
/// Localized labels for the ArrowType values.
/// </summary>
public static class ArrowTypeInfo
{
    public static string GetDescription(this ArrowType arrowType) =>
        DataModelEnumDescription.Describe<DataModel.Enums.ArrowType>(arrowType, DataModel.Enums.ArrowTypeInfo.GetDescription);
}
