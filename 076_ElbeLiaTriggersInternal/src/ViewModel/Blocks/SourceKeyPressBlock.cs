using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Properties;
using Zaldaren.Windows.Forms.Metro;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

/// <summary>
/// Source key for key press triggers; Keys.None means unassigned.
/// </summary>
internal sealed class SourceKeyPressBlock (ITrigger trigger, ITriggerUnit<Keys> triggerUnit) : EditableBlock(trigger), IValueBlock<Keys> {
    public override string DisplayText {
        get {
            if (!IsAssigned) {
                return Design.Properties.Resources.Unassigned;
            }

            return MetroHotKey.KeysToString(triggerUnit.GetCurrent(Trigger));
        }
    }

    public override EditorType EditorType => EditorType.Key;
    protected override Color AssignedColor => TriggersListStyles.ItemFontColor;
    protected override Color AssignedSelectedColor => TriggersListStyles.SelectedItemFontColor;

    public override bool IsAssigned => triggerUnit.GetCurrent(Trigger) != Keys.None;

    public Keys Value {
        get => triggerUnit.GetCurrent(Trigger);
        // Setting runs the unit change at once.
        set => CreateUnitChangeAction(triggerUnit, value).Invoke();
    }
}
