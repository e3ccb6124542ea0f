using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Model;
using Action = System.Action;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

/// <summary>
/// Picks the object whose state is set, either a slide shape or a player navigation button, both
/// stored by guid.
/// </summary>
internal sealed class SetShapeStateBlock : TargetShapeBlockBase {
    private readonly ITriggerUnit<Guid> triggerUnit;

    public override string DisplayText {
        get {
            // Player buttons have fixed guids and no shape, so their names come from resources
            // rather than the base lookup.
            if (triggerUnit.GetCurrent(Trigger).Equals(TriggerCollection.nextbuttonTriggerGuid)) {
                return Design.Properties.Resources.NextButton;
            }

            if (triggerUnit.GetCurrent(Trigger).Equals(TriggerCollection.PrevButtonTriggerGuid)) {
                return Design.Properties.Resources.PreviousButton;
            }

            if (triggerUnit.GetCurrent(Trigger).Equals(TriggerCollection.submitbuttonTriggerGuid)) {
                return Design.Properties.Resources.SubmitButton;
            }

            return base.DisplayText;
        }
    }

    public override bool IsAssigned {
        get {
            // A navigation button guid counts as assigned even though it matches no shape on the
            // slide.
            if (TriggerObjectHelper.IsNavigationButtonGuid(triggerUnit.GetCurrent(Trigger))) {
                return true;
            }

            return base.IsAssigned;
        }
    }

    public SetShapeStateBlock(ITrigger trigger, ITriggerObject targetObjectComponent, ITriggerUnit<Guid> triggerUnit)
        : base(trigger, targetObjectComponent,
            () => triggerUnit.GetCurrent(trigger)) {
        this.triggerUnit = triggerUnit;
    }

    /// <summary>
    /// Only buttons enabled in the slide's navigation setup are offered, grouped after the shape
    /// options.
    /// </summary>
    protected override IEnumerable<ITriggerOption> GetOptions() {
        List<ITriggerOption> additionalOptions = new();
        if (Trigger.Slide.NavigationConfiguration.HasNextButton) {
            additionalOptions.Add(new TriggerOption(Design.Properties.Resources.NextButton,
                Design.Properties.Resources.ButtonsOnThePlayerGroup, triggerUnit.GetCurrent(Trigger).Equals(TriggerCollection.nextbuttonTriggerGuid),
                CreateUnitChangeAction(triggerUnit, TriggerCollection.nextbuttonTriggerGuid)));
        }

        if (Trigger.Slide.NavigationConfiguration.HasPreviousButton) {
            additionalOptions.Add(new TriggerOption(Design.Properties.Resources.PreviousButton,
                Design.Properties.Resources.ButtonsOnThePlayerGroup, triggerUnit.GetCurrent(Trigger).Equals(TriggerCollection.PrevButtonTriggerGuid),
                CreateUnitChangeAction(triggerUnit, TriggerCollection.PrevButtonTriggerGuid)));
        }

        if (Trigger.Slide.NavigationConfiguration.HasSubmitButton) {
            additionalOptions.Add(new TriggerOption(Design.Properties.Resources.SubmitButton,
                Design.Properties.Resources.ButtonsOnThePlayerGroup, triggerUnit.GetCurrent(Trigger).Equals(TriggerCollection.submitbuttonTriggerGuid),
                CreateUnitChangeAction(triggerUnit, TriggerCollection.submitbuttonTriggerGuid)));
        }

        return base.GetOptions().Concat(additionalOptions);
    }

    protected override Action CreateSetAction(IShape shape) {
        return CreateUnitChangeAction(triggerUnit, shape.Guid);
    }

    protected override IEnumerable<ITriggerOption> PrependUnassignedOption(IEnumerable<ITriggerOption> options) {
        // Guid.Empty is the unassigned value.
        return this.PrependUnassignedOption(triggerUnit, Guid.Empty, options);
    }

    protected override bool IsSelected(IShape shape) {
        return triggerUnit.GetCurrent(Trigger).Equals(shape.Guid);
    }
}
