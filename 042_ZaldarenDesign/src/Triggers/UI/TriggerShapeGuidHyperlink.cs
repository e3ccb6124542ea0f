/*
 * Lists the shapes a trigger can target, drawing on the trigger's own shapes and on the shapes its
 * ITrigger reports as available.
 */
using System;
using System.Drawing;

namespace Zaldaren.Design.Triggers.UI;

public sealed class TriggerShapeGuidHyperlink : TriggerGuidHyperlink
{
    public TriggerShapeGuidHyperlink(ITriggerBase trigger, string propertyname, Rectangle rect, string text)
        : base(trigger, propertyname, rect, text)
    {

    }

    /// <summary>
    /// The branchList and justparents arguments are not used.
    /// </summary>
    protected override void LoadBranchList(IBranchList branchList, ITriggerControl control, bool justparents)
    {
        foreach (var shape in Trigger.Shapes)
        {
            // Sounds and motion paths are skipped among the trigger's shapes; among the available
            // shapes only sounds are.
            if (shape is Design.Shapes.ISound || shape is Design.Shapes.MotionPaths.IMotionPath)
            {
                continue;
            }

            // IndexOf keeps each shape from being added twice, since the inner loop repeats for
            // every listed shape.
            if (control.IndexOf(shape) == -1)
            {
                control.Add(new TriggerComboItem(this, shape, shape.DisplayName));
            }

            foreach (var shape2 in Trigger.ITrigger.GetAvailableShapes())
            {
                if (control.IndexOf(shape2) == -1)
                {
                    if (shape2 is Design.Shapes.ISound)
                    {
                        continue;
                    }
                    control.Add(new TriggerComboItem(this, shape2, shape2.DisplayName));
                }
            }
        }
    }
}
