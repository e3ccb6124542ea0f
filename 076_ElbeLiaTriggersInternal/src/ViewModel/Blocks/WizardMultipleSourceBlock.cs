/*
 * One chosen event source in a wizard's multi-source list, labelled with the source's block text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

internal sealed class WizardMultipleSourceBlock : WizardMultipleSourceBlockBase
{
    private readonly ITriggerObject source;

    public override string DisplayText => source.BlockText;

    public WizardMultipleSourceBlock(ITrigger trigger, ITriggerObject source,
        ITriggerUnit<IEnumerable<Guid>> triggerUnit) : base(trigger, triggerUnit) =>
        this.source = source;

    /// <summary>
    /// Writes the current Guids without this source's Guid; Except also drops repeats among those
    /// left.
    /// </summary>
    public override void Remove() => TriggerUnit.SetValue(Trigger,
        TriggerUnit.GetCurrent(Trigger)
                   .Except(new[]
                   {
                       source.Guid
                   }));
}
