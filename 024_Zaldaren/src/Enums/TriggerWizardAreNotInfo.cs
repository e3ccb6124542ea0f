namespace Zaldaren.Enums;

/// <summary>
/// Localized labels for the TriggerWizardAreNot values.
/// </summary>
public static class TriggerWizardAreNotInfo
{
    public static string GetDescription(this TriggerWizardAreNot triggerWizardAreNot) =>
        DataModelEnumDescription.Describe<DataModel.Enums.TriggerWizardAreNot>(triggerWizardAreNot, DataModel.Enums.TriggerWizardAreNotInfo.GetSingleComboText);
}
