/*
 * Decorator that passes editable, drop-down and numeric-editor members through to one wrapped
 * block. Subclasses pick the kind through one of two protected constructors. Members of the kind
 * the wrapped block does not implement throw InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Design.Triggers;
using Action = System.Action;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks
{
    internal class EditableBlockDecorator : BlockDecorator, IComboBoxBlock, INumericEditorBlock
    {
        /// <summary>
        /// The cast only selects the private constructor; both kinds are stored as the common
        /// IEditableBlock.
        /// </summary>
        protected EditableBlockDecorator(IComboBoxBlock decorated) : this((IEditableBlock)decorated)
        {
        }

        protected EditableBlockDecorator(INumericEditorBlock decorated) : this((IEditableBlock)decorated)
        {
        }

        private EditableBlockDecorator(IEditableBlock decorated) : base(decorated)
        {
            this.decorated = decorated;
        }

        public void OptionHighlighted(ITriggerOption option)
        {
            ComboBlock.OptionHighlighted(option);
        }

        public void Closed()
        {
            ComboBlock.Closed();
        }

        public Action GetSelectCustomAction()
        {
            return ComboBlock.GetSelectCustomAction();
        }

        public FontStyle FontStyle => decorated.FontStyle;

        public EditorType EditorType => decorated.EditorType;

        public bool Enabled => decorated.Enabled;

        public bool IsEditable => decorated.IsEditable;

        private IComboBoxBlock ComboBlock
        {
            get
            {
                // Checked on each access rather than at construction, so a numeric-only block
                // fails only when a combo member is used.
                var block = decorated as IComboBoxBlock;

                if (block == null)
                {
                    throw new InvalidOperationException();
                }

                return block;
            }
        }

        private INumericEditorBlock NumericEditorBlock
        {
            get
            {
                var block = decorated as INumericEditorBlock;

                if (block == null)
                {
                    throw new InvalidOperationException();
                }

                return block;
            }
        }

        public bool IsAssigned => decorated.IsAssigned;

        public IEnumerable<ILineAction> Actions => decorated.Actions;

        /// <summary>
        /// Reads the interface Options, which for a ComboBoxBlock is a fresh list on each read.
        /// </summary>
        public IEnumerable<ITriggerOption> Options => ComboBlock.Options;

        public IEnumerable<ITriggerOption> GroupedOptions => ComboBlock.GroupedOptions;

        public bool MultipleSelection => ComboBlock.MultipleSelection;

        public bool AllowCustomText => ComboBlock.AllowCustomText;

        /// <summary>
        /// Both accessors go through ComboBlock, so getting or setting custom text on a non-combo
        /// block throws.
        /// </summary>
        public string CustomText
        {
            get => ComboBlock.CustomText;
            set => ComboBlock.CustomText = value;
        }

        /// <summary>
        /// The numeric members work the same way: a combo-only block throws on Value and on the
        /// range properties.
        /// </summary>
        public double Value
        {
            get => NumericEditorBlock.Value;
            set => NumericEditorBlock.Value = value;
        }

        public int DecimalPlaces => NumericEditorBlock.DecimalPlaces;
        public double Increment => NumericEditorBlock.Increment;
        public double Minimum => NumericEditorBlock.Minimum;
        public double Maximum => NumericEditorBlock.Maximum;

        private readonly IEditableBlock decorated;
    }
}
