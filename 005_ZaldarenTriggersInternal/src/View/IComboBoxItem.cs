/*
 * Adds a typed trigger option and a settable check state to Metro combo box items.
 */
using Zaldaren.Triggers.Internal.ViewModel;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Triggers.Internal.View
{
    internal interface IComboBoxItem : IMetroComboBoxItem
    {
        bool Checked { get; set; }
        ITriggerOption Value { get; }
    }
}
