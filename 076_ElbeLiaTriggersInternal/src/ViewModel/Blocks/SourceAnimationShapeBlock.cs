/*
 * Lists the source shapes for an animation trigger, grouping each shape under a subscript that
 * tells whether it has animations or motion paths.
 */
using System;
using System.Linq;
using Zaldaren.Design.Triggers;
using ElbeLia;
using ElbeLia.Shapes.Controls;
using ElbeLia.Triggers.Properties;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

internal sealed class SourceAnimationShapeBlock : SourceObjectBlockBase {
    public override bool IsEditable { get; }

    public SourceAnimationShapeBlock(ITrigger trigger, ITriggerObject sourceObjectComponent, ITriggerUnit<Guid> triggerUnit)
        : base(trigger, sourceObjectComponent, triggerUnit) {
        // Editability is fixed at construction: it is false when the legacy trigger is a text
        // entry trigger.
        IsEditable = Trigger.LegacyTrigger is not ITextEntryBaseTrigger;
    }

    protected override ITriggerOption CreateHighlightShapeTriggerOption(IShape shape) {
        // A shape with any animation or any motion path goes under the animations group; all
        // others go under the all objects group.
        string displayTextSubScript = shape.Animations.Any() || shape.MotionPaths.Any()
            ? ElbeLia.Triggers.Properties.Resources.ObjectsWithAnimations
            : ElbeLia.Triggers.Properties.Resources.AllObjects;
        return new HighlightShapeTriggerOption(shape.DisplayName, displayTextSubScript, IsSelected(shape.Guid),
            CreateUnitChangeAction(triggerUnit, shape.Guid), shape.Guid);
    }
}
