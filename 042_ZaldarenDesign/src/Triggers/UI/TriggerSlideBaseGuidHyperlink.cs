/*
 * Hyperlink that picks a slide base as the target of a trigger action. Edit builds the list in
 * this order: an unassigned entry, the trigger's own slide under a timeline name for pause and
 * resume timeline actions, any custom entries, then each slide base in the tree of the containing
 * slide. UpdateActionSubType records whether the chosen target is the trigger's own slide.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using Zaldaren.Design.Properties;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Enums;

namespace Zaldaren.Design.Triggers.UI;

public sealed class TriggerSlideBaseGuidHyperlink : TriggerGuidHyperlink
{
    public TriggerSlideBaseGuidHyperlink(ITriggerBase trigger, string propertyname, Rectangle rect, string text)
        : base(trigger, propertyname, rect, text)
    {
    }

    public override void Edit(ITriggerControl control)
    {
        control.Clear();
        // The unassigned entry always comes first.
        control.Add(new TriggerComboItem(this, Guid.Empty, Properties.Resources.Unassigned, false, true));

        if (Trigger.ITrigger.Shapes.Slide != null)
        {
            if (Trigger.Data.Action == Action.ResumeTimeline || Trigger.Data.Action == Action.PauseTimeline)
            {
                // For timeline actions the trigger's slide is offered under its timeline
                // description, and LoadBranchList then skips it so it does not appear twice.
                string name = Triggers.Trigger.GetDescriptionForTimelineOnSlide(Trigger.ITrigger.Shapes.Slide);
                control.Add(new TriggerComboItem(this, Trigger.ITrigger.Shapes.Slide, name));
            }
        }

        AddCustomListItems(control);

        ISlide? slide = null;
        // For a sub-slide, the walk starts from its Slide rather than from the sub-slide itself.
        if (Trigger.Shapes.Slide is ISlide)
        {
            slide = (ISlide)Trigger.Shapes.Slide;
        }
        else if (Trigger.Shapes.Slide is ISubSlide)
        {
            slide = ((ISubSlide)Trigger.Shapes.Slide).Slide;
        }

        // Falls back to the trigger's slide when the resolved slide is not a branch list;
        // LoadBranchList returns on null.
        IBranchList? list = slide as IBranchList ?? Trigger.Shapes.Slide as IBranchList;
        LoadBranchList(list, control, false);
        control.Show(this);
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
                if (branchItem is ISlideBase)
                {
                    bool skip = false;

                    // Both timeline actions skip the trigger's own slide, matched by reference.
                    if (Trigger.Data.Action == Action.ResumeTimeline)
                    {
                        if (Trigger.Shapes.Slide is not null)
                        {
                            if (branchItem == Trigger.Shapes.Slide) skip = true;
                        }
                    }

                    if (Trigger.Data.Action == Action.PauseTimeline)
                    {
                        if (Trigger.Shapes.Slide is not null)
                        {
                            if (branchItem == Trigger.Shapes.Slide) skip = true;
                        }
                    }

                    if (!skip)
                    {
                        control.Add(new TriggerComboItem(this, branchItem, branchItem.DisplayName));
                    }
                }

                if (!justparents)
                {
                    LoadBranchList(branchItem, control, justparents);
                }
            }
        }
    }

    protected override void UpdateActionSubType(TriggerComboItem item)
    {
        PropertyName = "ActionSubType";

        PropertyInfo? propertyToEdit = GetPropertyToEdit();
        if (propertyToEdit == null)
        {
            return;
        }

        // Choosing the trigger's own slide gives Me, and any other item gives Specific;
        // PropertyName stays ActionSubType afterwards.
        ActionSubType jumpToGuidType = item.Object == Trigger.Shapes.Slide
            ? ActionSubType.Me
            : ActionSubType.Specific;

        propertyToEdit.SetValue(DataObject, jumpToGuidType, null);
    }
}
