/*
 * Lists the trigger's shapes that implement IInteraction, each labelled by its type name, as the
 * targets whose Guid the inherited Save writes.
 */
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Enums;

namespace Zaldaren.Design.Triggers.UI
{
    public sealed class TriggerInteractionHyperlink : TriggerGuidHyperlink
    {
        public TriggerInteractionHyperlink(ITriggerBase trigger, string propertyname, Rectangle rect, string text) : base(trigger, propertyname, rect, text)
        {
        }

        protected override void LoadBranchList(IBranchList branchList, ITriggerControl control, bool justparents)
        {
            // Clearing here drops the unassigned and custom entries that Edit added before calling
            // this method.
            control.Clear();
            foreach (var s in Trigger.Shapes.Cast<IShape>())
            {
                if (s is IInteraction)
                {
                   control.Add(new TriggerComboItem(this, s, s.TypeName));
                }
            }
        } 
    }
}
