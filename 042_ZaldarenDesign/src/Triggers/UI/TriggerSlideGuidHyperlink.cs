/*
 * Hyperlink that picks the target slide of a jump action. The list holds previous and next slide
 * entries, scenes, and every slide base that is not a sub-slide. Save stores either a relative
 * direction in ActionSubType, or the chosen item's Guid in JumpToSlideGuid together with
 * ActionSubType Specific, inside one transaction.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Drawing;
using Zaldaren.Design.Properties;
using Zaldaren.Enums;

namespace Zaldaren.Design.Triggers.UI;

public class TriggerSlideGuidHyperlink : TriggerGuidHyperlink
{
    public TriggerSlideGuidHyperlink(ITriggerBase trigger, string propertyname, Rectangle rect, string text)
        : base(trigger, propertyname, rect, text)
    {
    }

    protected override void AddCustomListItems(ITriggerControl control)
    {
        // Relative entries carry an ActionSubType instead of a slide.
        control.Add(new TriggerComboActionChangeItem(this, Zaldaren.Resources.Properties.Resources.PreviousSlide, ActionSubType.JumpToPrevious));
        control.Add(new TriggerComboActionChangeItem(this, Zaldaren.Resources.Properties.Resources.NextSlide, ActionSubType.JumpToNext));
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
                if (branchItem is IScene)
                {
                    // Scenes are added with both extra flags set, unlike the slide entries below.
                    control.Add(new TriggerComboItem(this, branchItem, branchItem.DisplayName, true, true));
                }
                // Sub-slides are left out of the list.
                if (branchItem is ISlideBase && branchItem is not ISubSlide)
                {
                    control.Add(new TriggerComboItem(this, branchItem, branchItem.DisplayName));
                }
                if (!justparents)
                {
                    // The recursion lists slides found under any branch item, including scenes.
                    LoadBranchList(branchItem, control, justparents);
                }
            }
        }
    }

    public override bool Save(ITriggerControl control)
    {
        // Hidden before the selection is checked, so the editor closes even when nothing is saved.
        control.Visible = false;
        control.Invalidate();

        if (control.SelectedItem == null)
        {
            return false;
        }

        TriggerComboItem? item = control.SelectedItem;
        if (item != null)
        {
            // Reset on each save because both paths below switch it to ActionSubType, and the
            // value stays on the link.
            PropertyName = "JumpToSlideGuid";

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
                    // The selected item's Guid property becomes the jump target.
                    guid = GetObjectProperty(item.Object, "Guid");
                    StartTransaction(string.Format(Properties.Resources.ChangeTriggerX, Trigger.ActionDescription()));
                    try
                    {
                        propertyToEdit.SetValue(DataObject, guid, null);

                        // A chosen slide also sets ActionSubType to Specific in the same
                        // transaction as the guid, replacing any earlier relative jump.
                        PropertyName = "ActionSubType";
                        propertyToEdit = GetPropertyToEdit();
                        if (propertyToEdit != null)
                        {
                            propertyToEdit.SetValue(DataObject, ActionSubType.Specific, null);
                        }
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
