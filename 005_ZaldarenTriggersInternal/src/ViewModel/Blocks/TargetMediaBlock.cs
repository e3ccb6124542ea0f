/*
 * Targets a media shape for a trigger. The selection logic lives in MediaBlockBase; this class
 * supplies the display text from the target object component and the shapes to search.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Properties;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class TargetMediaBlock : MediaBlockBase
    {
        private readonly ITriggerObject targetObjectComponent;

        public override string DisplayText => this.IsAssigned ? this.targetObjectComponent.BlockText : Design.Properties.Resources.Unassigned;

        protected override Color AssignedColor => TriggersListStyles.ObjectFontColor;

        protected override Color AssignedSelectedColor => TriggersListStyles.SelectedObjectFontColor;

        protected override IEnumerable<IShape> PotentialShapes
        {
            get
            {
                // On a layer, the candidates are the layer's shapes followed by the root slide's
                // shapes. On a base slide, only its own shapes are used.
                if (Trigger.Slide.IsLayer)
                    return Trigger.Slide.Shapes.Concat(Trigger.Slide.RootSlide.Shapes);
                return this.Trigger.Slide.Shapes;
            }
        }

        public TargetMediaBlock(ITrigger trigger, ITriggerObject targetObjectComponent, ITriggerUnit<IShape> triggerUnit) : base(trigger, triggerUnit)
        {
            this.targetObjectComponent = targetObjectComponent;
        }
    }
}
