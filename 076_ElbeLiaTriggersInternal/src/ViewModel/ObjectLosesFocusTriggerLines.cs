/*
 * Builds the source part of a loses-focus trigger line. A text-entry trigger shows its single
 * source description as plain, non-editable text. Any other trigger gets a source-shape block that
 * edits SourceObjectGuid through a resolved unit.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Internal.ViewModel.Blocks;
using ElbeLia.Triggers.Internal.ViewModel.TriggerUnits;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class ObjectLosesFocusTriggerLines : TriggerLines
{
    public ObjectLosesFocusTriggerLines(ITrigger trigger, bool useGroup, ITriggerParser triggerParser, Zaldaren.IResolver resolver) : base(trigger, useGroup, triggerParser, resolver)
    {
    }

    protected override IEnumerable<IBlock> CreateSource(ITrigger trigger, string text)
    {
        // Both branches call Single, which throws unless the description lists exactly one source
        // object.
        if (trigger.IsTextEntryTrigger)
        {
            return new IBlock[]
                   {
                       new TextBlock(trigger.GetDescription().SourceObjects.Single().BlockText, FontStyle.Normal)
                   };
        }

        // The unit from SourceObjectGuidUnitFactory lets the shape picker read and write the
        // trigger's single source object.
        return new IBlock[]
               {
                   new SourceShapeBlock(trigger,
                                        trigger.GetDescription().SourceObjects.Single(),
                                        ResolveUnit<SourceObjectGuidUnitFactory, System.Guid>())
               };
    }
}
