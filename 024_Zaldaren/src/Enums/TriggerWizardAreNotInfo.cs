namespace Zaldaren.Enums;

/// <summary>
/// Localized labels for the TriggerWizardAreNot values.
/// </summary>
public static class TriggerWizardAreNotInfo
{
    public static string GetDescription(this TriggerWizardAreNot triggerWizardAreNot) =>
        DataModelEnumDescription.Describe<DataModel.Enums.TriggerWizardAreNot>(triggerWizardAreNot, DataModel.Enums.TriggerWizardAreNotInfo.GetSingleComboText);

    /// <summary>
    /// Singular or plural, combo or description text, as the data model's enum gives them.
    /// </summary>
    public static string Description(this TriggerWizardAreNot value, bool getSingle, bool getCombo) =>
        DataModelEnumDescription.Describe<DataModel.Enums.TriggerWizardAreNot>(value, dataModelValue => DataModel.Enums.TriggerWizardAreNotInfo.Description(dataModelValue, getSingle, getCombo));
}
