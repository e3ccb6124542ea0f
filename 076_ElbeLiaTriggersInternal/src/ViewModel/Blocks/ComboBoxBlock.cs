/*
 * Base for trigger blocks edited through a drop-down list. Subclasses build the entries in
 * GetOptions, whose result is kept on first read, and the list's highlight and close events are
 * passed on to the trigger's shape highlighting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Triggers;
using Action = System.Action;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks
{
    internal abstract class ComboBoxBlock : EditableBlock, IComboBoxBlock
    {
        /// <summary>
        /// Kept result of GetOptions. If that result is an iterator, each enumeration re-runs it
        /// and re-reads the current state.
        /// </summary>
        private IEnumerable<ITriggerOption> options;

        protected ComboBoxBlock(ITrigger trigger) : base(trigger)
        {
        }

        public void OptionHighlighted(ITriggerOption option)
        {
            // Options without a shape Guid pass null instead of a shape.
            if (option is IHighlightShapeTriggerOption highlightableOption)
            {
                Trigger.HighlightShape(Trigger.FindShape(highlightableOption.HighlightShapeGuid));
            }
            else
            {
                Trigger.HighlightShape(null);
            }
        }

        public virtual bool MultipleSelection => false;

        public void Closed()
        {
            Trigger.HighlightShape(null);
        }

        public virtual bool AllowCustomText => false;
        public virtual string CustomText { get; set; }

        public virtual Action GetSelectCustomAction()
        {
            return null;
        }

        public override EditorType EditorType => EditorType.ComboBox;

        protected abstract IEnumerable<ITriggerOption> GetOptions();

        /// <summary>
        /// Stays unset while GetOptions returns null, so GetOptions is asked again on the next
        /// read.
        /// </summary>
        protected IEnumerable<ITriggerOption> Options => options ?? (options = GetOptions());

        protected IEnumerable<ITriggerOption> PrependUnassignedOption<T>(ITriggerUnit<T> unit, T value, IEnumerable<ITriggerOption> options)
        {
            // The entry is selected only while the block is unassigned, and choosing it writes
            // value into the unit as an undoable change.
            return new[] { new TriggerOption(Resources.CapsUnassigned, string.Empty, !IsAssigned, CreateUnitChangeAction(unit, value), true) }.Concat(options);
        }

        public IEnumerable<ITriggerOption> GroupedOptions => GetGroupedOptions();

        protected virtual IEnumerable<ITriggerOption> GetGroupedOptions()
        {
            return Options;
        }

        /// <summary>
        /// Copies the options into a new list on each read.
        /// </summary>
        IEnumerable<ITriggerOption> IComboBoxBlock.Options => Options.ToList();
    }
}
