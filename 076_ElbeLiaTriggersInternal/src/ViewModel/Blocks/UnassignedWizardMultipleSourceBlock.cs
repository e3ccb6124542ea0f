/*
 * Plus-object placeholder at the end of a wizard's multi-object list: it counts as unassigned,
 * cannot be removed, and narrows its options to objects not yet picked.
 */
using ElbeLia.Triggers.Properties;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

internal class UnassignedWizardMultipleSourceBlock : MultipleShapeBlock, IWizardMultipleOptionBlock
{
    public override string DisplayText => Resources.PlusObject;
    public override bool IsAssigned => false;
    public override System.Drawing.Color Color => TriggersListStyles.WizardCreateColor;
    public bool CanRemove => false;

    public UnassignedWizardMultipleSourceBlock(ITrigger trigger,
        ITriggerUnit<IEnumerable<Guid>> triggerUnit) : base(trigger, triggerUnit)
    {
    }

    /// <summary>
    /// Does nothing, matching CanRemove being false.
    /// </summary>
    public void Remove()
    {
    }

    protected override IEnumerable<ITriggerOption> GetOptions()
    {
        // When any base options are multi-select, only the unchecked ones are returned and
        // non-multi-select options are dropped; with none, the base options are returned
        // unfiltered.
        List<IMultiSelectTriggerOption> options = base.GetOptions()
                                                      .OfType<IMultiSelectTriggerOption>()
                                                      .ToList();
        return options.Any()
            ? options.Where(opt => !opt.IsChecked)
            : base.GetOptions();
    }
}
