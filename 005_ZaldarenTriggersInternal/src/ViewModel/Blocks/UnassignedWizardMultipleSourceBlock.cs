/*
 * A block that shows the plus-object text and adds shapes to the list of source Guids held by the
 * trigger unit. It never counts as assigned, cannot be removed, and its Remove does nothing.
 */
using System;
using System.Drawing;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal class UnassignedWizardMultipleSourceBlock : WizardMultipleSourceBlockBase
    {
        #region Fields

        private readonly ITriggerUnit<System.Collections.Generic.IEnumerable<Guid>> triggerUnit;

        #endregion

        public UnassignedWizardMultipleSourceBlock(ITrigger trigger, ITriggerUnit<System.Collections.Generic.IEnumerable<Guid>> triggerUnit)
            : base(trigger, triggerUnit)
        {
            this.triggerUnit = triggerUnit;
        }

        public override string DisplayText => Properties.Resources.PlusObject;

        public override bool IsAssigned => false;

        public override Color Color => TriggersListStyles.WizardCreateColor;

        public override bool CanRemove => false;

        public override void Remove()
        {
        }

        protected override HighlightShapeTriggerOption CreateShapeOption(IShape shape)
        {
            // No shape option is marked selected. Choosing one sets the unit to the current Guids
            // with the shape's Guid appended via Concat, which keeps any duplicates. The second
            // text names the shape's slide.
            return new HighlightShapeTriggerOption(shape.DisplayName, string.Format(Design.Properties.Resources.ObjectsOnX, shape.Slide.DisplayName), false,
                                                   () => triggerUnit.SetValue(Trigger, triggerUnit.GetCurrent(Trigger).Concat(new[] { shape.Guid })), shape.Guid);
        }
    }
}
