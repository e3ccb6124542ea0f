/*
 * Declares what an automation client calls to drive the trigger wizard and trigger list: open,
 * read, update, commit or cancel the wizard, and select or delete triggers. Each call that can
 * fail returns a bool and gives the reason in an out failure code string.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Automation;

namespace ElbeLia.Triggers.Internal.ViewModel.Automation
{
    public interface ITriggerAutomationService
    {
        void OpenCreateWizard();

        bool OpenEditWizard(ITriggerBase trigger, out string failureCode);

        TriggerWizardAutomationInfo GetWizardSnapshot();

        bool UpdateWizard(TriggerWizardAutomationUpdate update, out string failureCode);

        bool CommitWizard(out string failureCode);

        bool CancelWizard(out string failureCode);

        bool SelectTrigger(ITriggerBase trigger, out string failureCode);

        bool DeleteTrigger(ITriggerBase trigger, out string failureCode);

        bool HasNestedModalOpen(out string nestedModalTypeName);

        IReadOnlyList<Guid> GetSelectedTriggerGuids();
    }
}
