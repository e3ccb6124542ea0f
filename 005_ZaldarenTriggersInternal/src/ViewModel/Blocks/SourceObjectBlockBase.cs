/*
 * Base for source-object combo-box blocks that keeps the trigger object, its grouping and an
 * optional label. IsAssigned is sealed to TriggerObjectHelper.IsSourceObjectValid, so every
 * derived block uses the same assignment rule, and DisplayText shows Unassigned whenever that
 * check fails.
 */
using System.Drawing;
using Zaldaren.Design;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal abstract class SourceObjectBlockBase : ComboBoxBlock
    {
        private readonly string displayText;

        /// <summary>
        /// When assigned, the label given to the constructor wins; with none, the trigger object's
        /// BlockText is shown.
        /// </summary>
        public override string DisplayText => this.IsAssigned ? this.displayText ?? this.SourceObjectComponent.BlockText : Resources.Unassigned;

        /// <summary>
        /// Regular font in the TargetObjectAction grouping; otherwise the base style applies.
        /// </summary>
        public override FontStyle FontStyle => Grouping == Grouping.TargetObjectAction ? FontStyle.Regular : base.FontStyle;

        protected ITriggerObject SourceObjectComponent { get; }

        protected Grouping Grouping { get; }

        public sealed override bool IsAssigned => TriggerObjectHelper.IsSourceObjectValid(Trigger);

        protected SourceObjectBlockBase(ITrigger trigger, ITriggerObject sourceObjectComponent, Grouping grouping, string displayText = null)
            : base(trigger)
        {
            this.SourceObjectComponent = sourceObjectComponent;
            this.Grouping = grouping;
            this.displayText = displayText;
        }
    }
}
