using Zaldaren.Enums;

namespace Zaldaren.Localization.Resources;

/// <summary>
/// Localized labels for the ArrowSize values.
/// </summary>
public static class ArrowSizeInfo
{
    public static string GetDescription(this ArrowSize arrowSize) =>
        DataModelEnumDescription.Describe<DataModel.Enums.ArrowSize>(arrowSize, DataModel.Enums.ArrowSizeInfo.GetDescription);
}
