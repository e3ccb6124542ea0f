/*
 * Builds text for a send-xAPI-statement action. Advanced statements get one wizard line; other
 * types get verb, target and advanced lines. The panel sentence switches on the same type check.
 */
using System.Collections.Generic;
using Zaldaren.Enums;
using ElbeLia.Triggers.Properties;

namespace ElbeLia.Triggers.Internal.ViewModel.TextFactories;

internal sealed class SendXApiStatementTriggerTextFactory : ITriggerTextFactory
{
    public ITriggerText Create(ITrigger trigger)
    {
        IEnumerable<TriggerWizardLineText> GetOptions()
        {
            // Only the Advanced type counts as advanced; any other statement type gets the
            // three-line layout below.
            var isAdvancedMode = trigger.XApiStatementType == XApiStatementType.Advanced;

            if (isAdvancedMode)
            {
                return new[]
                {
                    new TriggerWizardLineText(WizardResources.XApiAdvanced, Properties.Resources.Statement, string.Empty),
                };
            }

            // Only the first line carries the Statement title; the target and advanced lines have
            // empty titles, and only the target line has an example.
            return new[]
            {
                new TriggerWizardLineText(WizardResources.TheLearnerXApiVerb, Properties.Resources.Statement, string.Empty),
                new TriggerWizardLineText(WizardResources.Target, string.Empty, ExampleText.XApiTarget),
                new TriggerWizardLineText(WizardResources.XApiAdvanced, string.Empty, string.Empty)
            };
        }

        var panelText = trigger.XApiStatementType == XApiStatementType.Advanced
            ? PanelResources.SendXapiStatementAdvanced
            : PanelResources.SendXapiStatement;

        return new TriggerText(
            TriggerTextProvider.AddElseToFullActionText(panelText, trigger.IsElseActionTrigger),
            new ActionTriggerWizardLineText(WizardResources.SendXapiStatementAction,
                trigger.IsElseActionTrigger), GetOptions());
    }
}
