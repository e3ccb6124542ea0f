/*
 * Edits the action and its custom action name as a single tuple unit. Writing the tuple calls
 * SetAction with both parts. It then runs ActionInitializer with no main trigger, so the newly
 * chosen action gets its default target.
 */
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using System;
using System.Windows;
using System.Windows.Forms;

namespace ElbeLia.Triggers.Internal.ViewModel.TriggerUnits;

internal sealed class ActionUnitFactory(TriggerUnit<(Zaldaren.Design.Triggers.Action, string)>.Factory factory, ActionInitializer actionInitializer) : TriggerUnitFactory<(Zaldaren.Design.Triggers.Action, string)>(factory)
{
    protected override bool IsEventUnit => false;
    protected override (Zaldaren.Design.Triggers.Action, string) Getter(ITrigger trigger) => (trigger.Action, trigger.CustomActionName);

    protected override void Setter((Zaldaren.Design.Triggers.Action, string) tuple, ITrigger trigger)
    {
        // Print slide is refused when the unified-player feature check fails. In that case the
        // previous action stays in place and no target initialization runs.
        if (tuple.Item1 == Zaldaren.Design.Triggers.Action.PrintSlide && !UnifiedPlayerOnlyFeatures.CanUseUnifiedOnlyFeature(MainFormBase.Current, ProjectProvider.Current, UnifiedPlayerOnlyFeatures.PrintSlideTrigger))
        {
            return;
        }
        trigger.SetAction(tuple.Item1, tuple.Item2);
        actionInitializer.Initialize(trigger, null);
    }
}
