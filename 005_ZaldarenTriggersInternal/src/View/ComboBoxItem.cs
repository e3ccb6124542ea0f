/*
 * Wraps the entries of a Metro-styled combo box: a header row that carries only a caption and
 * cannot be selected, and a selectable row backed by a trigger option. Both kinds report a fixed
 * height of 24, no image and no warning. The option row takes its text from the option and passes
 * check-state changes on to options that support multiple selection.
 */
using Drawing=System.Drawing;
using Zaldaren.Triggers.Internal.ViewModel;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Triggers.Internal.View
{
    using System.Drawing;

    /// <summary>
    /// Value is null and CanSelect is false, so this row serves only as a caption between option
    /// rows.
    /// </summary>
    internal sealed class ComboBoxHeaderItem : IMetroComboBoxItem
    {
        public object Value => null;

        public string Description { get; }

        public string Warning => string.Empty;

        public bool CanSelect => false;

        public bool IsHeader => true;

        public bool IsEnabled => true;

        public Drawing::Image Image => null;

        public Drawing::ContentAlignment ImageAlignment => ContentAlignment.MiddleLeft;

        public int ItemHeight => 24;

        public ComboBoxHeaderItem(string description)
        {
            Description = description;
        }
    }

    internal sealed class ComboBoxItem : IComboBoxItem, IMetroComboBoxItem
    {
        public bool CanSelect => true;

        /// <summary>
        /// Only options that implement IMultiSelectTriggerOption carry a check state; for any other
        /// option the getter returns false and the setter does nothing.
        /// </summary>
        public bool Checked
        {
            get
            {
                return (Value as IMultiSelectTriggerOption)?.IsChecked ?? false;
            }
            set
            {
                if (Value is IMultiSelectTriggerOption multiSelectTriggerOption)
                {
                    if (value)
                    {
                        multiSelectTriggerOption.Select();
                    }
                    else
                    {
                        multiSelectTriggerOption.Deselect();
                    }
                }
            }
        }

        public string Description => Value.DisplayName;

        public Drawing::Image Image => null;

        public Drawing::ContentAlignment ImageAlignment => ContentAlignment.MiddleLeft;

        public bool IsEnabled => true;

        public bool IsHeader => false;

        public int ItemHeight => 24;

        public ITriggerOption Value { get; }

        /// <summary>
        /// The explicit implementation exposes the option as a plain object to the Metro interface,
        /// while callers of this class get the typed option.
        /// </summary>
        object IMetroComboBoxItem.Value => Value;

        public string Warning => string.Empty;

        public ComboBoxItem(ITriggerOption triggerOption)
        {
            Value = triggerOption;
        }

        /// <summary>
        /// Returns the option's display name, so text rendering of the item shows it.
        /// </summary>
        public override string ToString()
        {
            return Description;
        }
    }
}
