/*
 * Builds the choices for the object whose mouse event fires a trigger, storing each choice as a
 * GUID. Optional player navigation entries come first, followed by the trigger's event source
 * shapes. Navigation entries use fixed GUIDs from TriggerCollection and appear only when the
 * caller asks for them and the slide is not a layer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Triggers;
using Zaldaren.Model;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

internal sealed class SourceMouseEventBlock : SourceObjectBlockBase {
    /// <summary>
    /// Set by the caller; when false, only shapes are offered.
    /// </summary>
    private readonly bool includePlayerButtons;

    public SourceMouseEventBlock(ITrigger trigger, ITriggerObject sourceObjectComponent, ITriggerUnit<Guid> triggerUnit, bool includePlayerButtons,
        string displayText = null)
        : base(trigger, sourceObjectComponent, triggerUnit, displayText) {
        this.includePlayerButtons = includePlayerButtons;
    }

    protected override IEnumerable<ITriggerOption> GetOptions() {
        IEnumerable<ITriggerOption> options = Enumerable.Empty<ITriggerOption>();
        if (includePlayerButtons && !Trigger.Slide.IsLayer) {
            // A previous or next entry appears if the slide has either the button or the gesture,
            // while submit needs the button. A null navigation configuration makes each `is true`
            // test false, so no entries are added. For example, a slide with only a next gesture
            // yields just the next entry.
            if (Trigger.Slide.NavigationConfiguration?.HasPreviousButton is true ||
                Trigger.Slide.NavigationConfiguration?.HasPreviousGesture is true) {
                options = options.Append(new TriggerOption(Trigger.PreviousTriggerDescription, string.Empty,
                    IsSelected(TriggerCollection.PrevButtonTriggerGuid), CreateUnitChangeAction(triggerUnit, TriggerCollection.PrevButtonTriggerGuid)));
            }

            if (Trigger.Slide.NavigationConfiguration?.HasNextButton is true || Trigger.Slide.NavigationConfiguration?.HasNextGesture is true) {
                options = options.Append(new TriggerOption(Trigger.NextTriggerDescription, string.Empty,
                    IsSelected(TriggerCollection.nextbuttonTriggerGuid), CreateUnitChangeAction(triggerUnit, TriggerCollection.nextbuttonTriggerGuid)));
            }

            if (Trigger.Slide.NavigationConfiguration?.HasSubmitButton is true) {
                options = options.Append(new TriggerOption(Zaldaren.Design.Properties.Resources.SubmitButton, string.Empty,
                    IsSelected(TriggerCollection.submitbuttonTriggerGuid), CreateUnitChangeAction(triggerUnit, TriggerCollection.submitbuttonTriggerGuid)));
            }
        }

        // Shapes are subtitled with their slide's name and sorted in natural name order, while the
        // navigation entries stay in front, unsorted. The unassigned option with Guid.Empty is
        // then put first.
        options = options.Concat(Trigger.EventSourceShapes.Select(shape => new HighlightShapeTriggerOption(shape.DisplayName,
                string.Format(Zaldaren.Design.Properties.Resources.ObjectsOnX, shape.Slide.DisplayName), IsSelected(shape.Guid),
                CreateUnitChangeAction(triggerUnit, shape.Guid),
                shape.Guid))
            .OrderBy(option => option.DisplayName, new NaturalStringComparer()));
        return PrependUnassignedOption(triggerUnit, Guid.Empty, options);
    }

    private bool IsSelected(Guid guid) {
        // Compares against the stored GUID; used for both shapes and navigation entries.
        return triggerUnit.GetCurrent(Trigger).Equals(guid);
    }
}
