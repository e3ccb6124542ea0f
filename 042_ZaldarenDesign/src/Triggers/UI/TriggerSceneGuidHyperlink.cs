/*
 * Hyperlink that picks the target scene of a jump action. The list offers previous and next scene
 * entries, plus every scene found by walking the branch tree. Save stores either the chosen
 * relative direction in ActionSubType or the chosen scene's Guid in JumpToSceneGuid, each inside a
 * transaction.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Drawing;
using Zaldaren.Enums;
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Triggers.UI;

public sealed class TriggerSceneGuidHyperlink : TriggerGuidHyperlink
{
    public TriggerSceneGuidHyperlink(ITriggerBase trigger, string propertyname, Rectangle rect, string text)
        : base(trigger, propertyname, rect, text)
    {
    }

    protected override void AddCustomListItems(ITriggerControl control)
    {
        // These entries carry an ActionSubType instead of a scene, and Save treats them as a
        // relative jump.
        control.Add(new TriggerComboActionChangeItem(this, Zaldaren.Resources.Properties.Resources.PreviousScene, ActionSubType.JumpToPrevious));
        control.Add(new TriggerComboActionChangeItem(this, Zaldaren.Resources.Properties.Resources.NextScene, ActionSubType.JumpToNext));
    }


    protected override void LoadBranchList(IBranchList branchList, ITriggerControl control, bool justparents)
    {
        IList? list = branchList?.List;

        if (list == null)
        {
            return;
        }

        foreach (object item in list)
        {
            if (item is IBranchItem branchItem)
            {
                // Only scenes are listed, but the walk still descends into every branch item, so
                // nested scenes are found too.
                if (branchItem is IScene)
                {
                    control.Add(new TriggerComboItem(this, branchItem, branchItem.DisplayName));
                }
                if (!justparents)
                {
                    // Each branch item is passed on as a branch list, and justparents is forwarded
                    // unchanged.
                    LoadBranchList(branchItem, control, justparents);
                }
            }
        }
    }

    public override bool Save(ITriggerControl control)
    {
        // The editor is hidden first, so it closes even when nothing is saved.
        control.Visible = false;
        control.Invalidate();

        if (control.SelectedItem == null)
        {
            return false;
        }
        TriggerComboItem? item = control.SelectedItem;
        if (item != null)
        {
            // Reset on every save because the relative-jump path below switches it to
            // ActionSubType, and the value stays on the link.
            PropertyName = "JumpToSceneGuid";

            if (item is TriggerComboActionChangeItem actionitem)
            {
                ActionSubType subtype = actionitem.ActionSubType;
                PropertyName = "ActionSubType";

                PropertyInfo? propertyToEdit = GetPropertyToEdit();
                if (propertyToEdit != null)
                {
                    StartTransaction(string.Format(Properties.Resources.ChangeTriggerX, Trigger.ActionDescription()));
                    try
                    {
                        propertyToEdit.SetValue(DataObject, subtype, null);
                    }
                    finally
                    {
                        EndTransaction(control.Change);
                    }
                    return true;
                }

            }
            else
            {
                PropertyInfo? propertyToEdit = GetPropertyToEdit();
                Guid guid = Guid.Empty;
                if (propertyToEdit != null)
                {
                    // Reads the Guid property of the selected branch item.
                    guid = GetObjectProperty(item.Object, "Guid");
                    StartTransaction(string.Format(Properties.Resources.ChangeTriggerX, Trigger.ActionDescription()));
                    try
                    {
                        propertyToEdit.SetValue(DataObject, guid, null);
                        // Runs inside the same transaction as the guid write, so both changes are
                        // recorded together.
                        UpdateActionSubType(item);
                    }
                    finally
                    {
                        EndTransaction(control.Change);
                    }
                    return true;
                }
            }
        }
        return false;
    }
}
