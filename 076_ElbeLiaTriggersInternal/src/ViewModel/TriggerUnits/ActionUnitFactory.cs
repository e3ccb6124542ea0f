using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using System;
using System.Windows;
using System.Windows.Forms;
using Design = Zaldaren.Design;

namespace ElbeLia.Triggers.Internal.ViewModel.TriggerUnits;

internal sealed class ActionUnitFactory(TriggerUnit<(Design.Triggers.Action, string)>.Factory factory, ActionInitializer actionInitializer) : TriggerUnitFactory<(Design.Triggers.Action, string)>(factory)
{
    protected override bool IsEventUnit => false;
    protected override (Design.Triggers.Action, string) Getter(ITrigger trigger) => (trigger.Action, trigger.CustomActionName);

    protected override void Setter((Design.Triggers.Action, string) tuple, ITrigger trigger)
    {
        // Print Slide is ignored unless the unified player feature is available, and the trigger
        // keeps its current action.
        if (tuple.Item1 == Design.Triggers.Action.PrintSlide && !MainFormBase.Current.CanUseUnifiedOnlyFeature(ProjectProvider.Current, UnifiedPlayerOnlyFeatures.PrintSlideTrigger))
        {
            return;
        }
        trigger.SetAction(tuple.Item1, tuple.Item2);
        // Runs after SetAction so that settings depending on the new action are initialised
        // against it.
        actionInitializer.Initialize(trigger, null);
    }
}
