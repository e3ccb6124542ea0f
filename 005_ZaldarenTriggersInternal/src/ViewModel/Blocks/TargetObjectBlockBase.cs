/*
 * Base for combo blocks that target an object. It holds the target object component and the
 * grouping. It shows the component's BlockText when assigned and the unassigned label otherwise,
 * using object font colours.
 */
using System.Drawing;
using Zaldaren.Design.Properties;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal abstract class TargetObjectBlockBase : ComboBoxBlock
    {
        private readonly ITriggerObject targetObjectComponent;

        public override string DisplayText => this.IsAssigned ? this.targetObjectComponent.BlockText : Design.Properties.Resources.Unassigned;

        protected override Color AssignedColor => TriggersListStyles.ObjectFontColor;

        protected override Color AssignedSelectedColor => TriggersListStyles.SelectedObjectFontColor;

        /// <summary>
        /// Set once in the constructor. Subclasses read it to choose their wording.
        /// </summary>
        protected Grouping Grouping
        {
            get;
        }

        protected TargetObjectBlockBase( ITrigger trigger, ITriggerObject targetObjectComponent, Grouping grouping) : base(trigger)
        {
            this.targetObjectComponent = targetObjectComponent;
            this.Grouping = grouping;
        }
    }
}
