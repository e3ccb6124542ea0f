/*
 * Offers the motion paths of the shape named by the trigger's MoveShapeGuid, each labelled by its
 * name, as targets for the inherited Guid save.
 */
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes.MotionPaths;
using Zaldaren.Enums;

namespace Zaldaren.Design.Triggers.UI
{
    public sealed class TriggerMotionPathGuidHyperlink : TriggerGuidHyperlink
    {
        public TriggerMotionPathGuidHyperlink(ITriggerBase trigger, string propertyname, Rectangle rect, string text) : base(trigger, propertyname, rect, text)
        {
        }

        protected override void LoadBranchList(IBranchList branchList, ITriggerControl control, bool justparents)
        {
            // If no shape has that Guid, only the entries Edit added before this call remain.
            var shape = Trigger.FindShape(Trigger.Data.MoveShapeGuid);
            if (shape != null)
            {
                foreach (IMotionPath path in shape.Animations.MotionPaths)
                {
                   control.Add(new TriggerComboItem(this, path, path.Name));
                }
            }
        } 
    }
}
