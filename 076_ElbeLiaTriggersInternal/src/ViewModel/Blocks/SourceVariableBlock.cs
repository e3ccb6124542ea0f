/*
 * Variable block that names the trigger's source variable. The assigned state is fixed at
 * construction from whether the source object is valid. When assigned, the label casts the unit's
 * current wrapper to IVariable and shows its Name, or the unassigned text if the value is null.
 */
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Windows.Forms;
using Properties = Zaldaren.Design.Properties.Resources;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

internal sealed class SourceVariableBlock : VariableBlockBase
{
    private readonly ITriggerUnit<IVariableWrapper> triggerUnit;
    public override string DisplayText => IsAssigned ? ((Zaldaren.Design.Triggers.IVariable)triggerUnit.GetCurrent(Trigger))?.Name ?? Zaldaren.Design.Properties.Resources.Unassigned : Zaldaren.Design.Properties.Resources.Unassigned;
    public override bool IsAssigned { get; }

    public SourceVariableBlock(ITrigger trigger, ITriggerUnit<IVariableWrapper> triggerUnit) : base(trigger, triggerUnit)
    {
        this.triggerUnit = triggerUnit;
        IsAssigned = Trigger.IsSourceObjectValid();
    }
}
