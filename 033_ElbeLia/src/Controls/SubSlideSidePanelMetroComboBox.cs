/*
 * Combo box whose Value setter also sets SelectedEnum and repaints, while a null Value makes Text
 * show a multiple-values caption.
 */
using System.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace ElbeLia.Controls;

public sealed class SubSlideSidePanelMetroComboBox : MetroComboBox
{
    private object value;

    public override string Text
    {
        get
        {
            if (Value is null)
            {
                return Properties.Resources.MultipleValuesComboBoxText;
            }

            // Any non-null Value falls through to the combo box's own text.
            return base.Text;
        }
        set => base.Text = value;
    }

    public object Value
    {
        get => value;
        set
        {
            this.value = value;
            base.SelectedEnum = value;
            Refresh();
        }
    }
}
