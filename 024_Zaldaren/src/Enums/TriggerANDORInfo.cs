namespace Zaldaren.Enums;

/// <summary>
/// Localized labels for the TriggerANDOR values.
/// </summary>
public static class TriggerANDORInfo
{
    public static string GetDescription(this TriggerANDOR triggerANDOR) =>
        DataModelEnumDescription.Describe<DataModel.Enums.TriggerANDOR>(triggerANDOR, DataModel.Enums.TriggerANDORInfo.GetDescription);
}
