/*
 * Hyperlink that picks a sound shape for a trigger. It offers an unassigned entry, commands to
 * record or import a new sound, and the sound shapes among the trigger's shapes.
 */
using Zaldaren.Design.Shapes;
using System;
using System.Drawing;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Commands;
using Zaldaren.Enums;

namespace Zaldaren.Design.Triggers.UI;

public sealed class TriggerSoundGuidHyperlink : TriggerGuidHyperlink
{
    public TriggerSoundGuidHyperlink(ITriggerBase trigger, string propertyname, Rectangle rect, string text) 
        : base(trigger, propertyname, rect, text)
    {

    }

    protected override void LoadBranchList(IBranchList branchList, ITriggerControl control, bool justparents)
    {
        // The control is cleared here and the arguments are not used, so the list is rebuilt from
        // the trigger's shapes each time.
        control.Clear();
        control.Add(new TriggerComboItem(this, Guid.Empty, Properties.Resources.Unassigned, false, true));

        // These new-item entries wrap the record and import commands and are tagged with the
        // MediaSound subtype.
        control.Add(new TriggerComboNewItem(this, Zaldaren.Resources.Properties.Resources.RecordMicDotDotDot, (IShapeAddCommand)Command.GetCommand("RibbonSoundRecord"), ActionSubType.MediaSound));
        control.Add(new TriggerComboNewItem(this, Zaldaren.Resources.Properties.Resources.ImportSoundDotDotDot, (IShapeAddCommand)Command.GetCommand("RibbonSoundFromFile"), ActionSubType.MediaSound));

        foreach (var shape in Trigger.Shapes)
        {
            if (shape is ISound)
            {
                control.Add(new TriggerComboItem(this, shape, shape.DisplayName + " - " + shape.TypeName));
            }
        }
    }

    public override bool Save(ITriggerControl control)
    {
        // Only a successful save calls Change(false) on the trigger, and only when ITrigger is
        // set.
        bool flag= base.Save(control);
        if(flag)
        {
            var tr = Trigger.ITrigger;
            if (tr == null) return flag;
            tr.Change(false);
        }
        return flag;
    }
}
