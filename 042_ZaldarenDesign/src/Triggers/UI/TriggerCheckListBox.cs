using System;
using System.Windows.Forms;

namespace Zaldaren.Design.Triggers.UI;

/// <summary>
/// The trigger wizard's list of shapes with check boxes. The check boxes show and set each item's
/// own Checked value, and selecting an item asks the wizard to select its shape on the stage.
/// </summary>
public class TriggerCheckListBox : CheckedListBox
{
    private bool syncing;

    public TriggerCheckListBox()
    {
        CheckOnClick = true;
    }

    /// <summary>
    /// Raised with the selected TriggerWizardComboItem as sender.
    /// </summary>
    public event EventHandler OnNotifySelectOnStage;

    protected override void OnItemCheck(ItemCheckEventArgs ice)
    {
        base.OnItemCheck(ice);
        if (!syncing && Items[ice.Index] is TriggerWizardComboItem item)
        {
            item.Checked = ice.NewValue == CheckState.Checked;
        }
    }

    protected override void OnSelectedIndexChanged(EventArgs e)
    {
        base.OnSelectedIndexChanged(e);
        if (SelectedItem is TriggerWizardComboItem item)
        {
            OnNotifySelectOnStage?.Invoke(item, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Shows the items' own Checked values again after they were set in code.
    /// </summary>
    public new void Invalidate()
    {
        syncing = true;
        try
        {
            for (var i = 0; i < Items.Count; i++)
            {
                if (Items[i] is TriggerWizardComboItem item && GetItemChecked(i) != item.Checked)
                {
                    SetItemChecked(i, item.Checked);
                }
            }
        }
        finally
        {
            syncing = false;
        }
        base.Invalidate();
    }
}
