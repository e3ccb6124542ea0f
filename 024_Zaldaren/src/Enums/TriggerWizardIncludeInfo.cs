namespace Zaldaren.Enums;

/// <summary>
/// Localized labels for the TriggerWizardInclude values.
/// </summary>
public static class TriggerWizardIncludeInfo
{
    public static string GetDescription(this TriggerWizardInclude triggerWizardInclude) =>
        DataModelEnumDescription.Describe<DataModel.Enums.TriggerWizardInclude>(triggerWizardInclude, DataModel.Enums.TriggerWizardIncludeInfo.GetDescription);
}
