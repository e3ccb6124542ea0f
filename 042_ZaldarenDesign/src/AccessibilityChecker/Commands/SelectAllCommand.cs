/*
 * Selects all text in a ComboBox's editable text box, found by its template part name, and ignores
 * any other parameter.
 */
using Zaldaren.Design.ErrorList.Commands;
using System.Windows.Controls;

namespace Zaldaren.Design.AccessibilityChecker.Commands;

public sealed class SelectAllCommand : BaseErrorListCommand
{
    public override void Execute(object parameter)
    {
        if (parameter is ComboBox comboBox
            && comboBox.Template?.FindName("PART_EditableTextBox", comboBox) is TextBox textBox)
        {
            textBox.SelectAll();
        }
    }
}
