using System.Windows.Forms;

namespace Zaldaren.Windows.Forms.Metro
{
    /// <summary>
    /// Combo box item that can also show a check box.
    /// </summary>
    public interface IMetroCheckedComboBoxItem : IMetroComboBoxItem
    {
        /// <summary>Gets a value indicating whether this instance can check the item.</summary>
        /// <value><c>true</c> if this instance can check; otherwise, <c>false</c>.</value>
        bool CanCheck { get; }

        /// <summary>
        /// Tri-state check; Indeterminate is allowed besides Checked and Unchecked.
        /// </summary>
        CheckState CheckState { get; set; }
    }
}
