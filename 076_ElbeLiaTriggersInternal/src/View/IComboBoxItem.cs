using ElbeLia.Triggers.Internal.ViewModel;
using Zaldaren.Windows.Forms.Metro;

namespace ElbeLia.Triggers.Internal.View
{
    /// <summary>
    /// Represents an item in a <see cref="MetroComboBox"/>.
    /// </summary>
    internal interface IComboBoxItem : IMetroComboBoxItem
    {
        /// <summary>
        /// Check state for multi-select combo items.
        /// </summary>
        bool Checked { get; set; }
        /// <summary>
        /// The trigger option this item represents.
        /// </summary>
        ITriggerOption Value { get; }
    }
}
