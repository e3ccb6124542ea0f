/*
 * Enumerates user actions on triggers from the wizard, the panel and paste.
 */
namespace ElbeLia.Triggers.Internal
{
    internal enum TriggerAnalyticUserAction
    {
        WizardCreate,
        WizardEdit,
        PanelEdit,
        PanelGroupedEdit,
        Paste,
        PasteConditions
    }
}
