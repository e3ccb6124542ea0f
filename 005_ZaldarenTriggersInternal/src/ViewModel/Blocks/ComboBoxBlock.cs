/*
 * Base for blocks edited through a drop-down list. Subclasses supply GetOptions; the interface
 * view copies the sequence into a list, and IsEditable only checks whether any option exists.
 * Highlighting an option that carries a shape Guid asks the trigger to highlight that shape. Any
 * other option, or closing the list, clears the highlight.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Triggers.UI;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal abstract class ComboBoxBlock : EditableBlock, IComboBoxBlock
    {
        protected abstract IEnumerable<ITriggerOption> GetOptions();

        public virtual bool MultipleSelection { get { return false; } }

        public override EditorType EditorType { get { return EditorType.ComboBox; } }

        protected override bool IsEditable { get { return Options.Any(); } }

        /// <summary>
        /// Each read calls GetOptions again, so the options follow the trigger's current state.
        /// </summary>
        protected IEnumerable<ITriggerOption> Options { get { return GetOptions(); } }

        IEnumerable<ITriggerOption> IComboBoxBlock.Options { get { return Options.ToList(); } }

        protected ComboBoxBlock(ITrigger trigger) : base(trigger)
        {
        }

        public void OptionHighlighted(ITriggerOption option)
        {
            var highlightTriggerOption = option as IHighlightShapeTriggerOption;
            if (highlightTriggerOption != null)
            {
                Trigger.HighlightShape(Trigger.FindShape(highlightTriggerOption.HighlightShapeGuid));
            }
            else
            {
                Trigger.HighlightShape(null);
            }
        }

        public void Closed()
        {
            Trigger.HighlightShape(null);
        }

        /// <summary>
        /// The CapsUnassigned option comes first; it is marked when the unit's current value equals
        /// the given value and writes that value when chosen.
        /// </summary>
        protected IEnumerable<ITriggerOption> PrependUnassignedOption<T>(ITriggerUnit<T> unit, T value, IEnumerable<ITriggerOption> options)
        {
            return new TriggerOption[]
                {
                    new TriggerOption(Zaldaren.Design.Properties.Resources.CapsUnassigned, string.Empty, object.Equals(unit.GetCurrent(Trigger), value), CreateUnitChangeAction(unit, value))
                }.Concat(options);
        }
    }
}
