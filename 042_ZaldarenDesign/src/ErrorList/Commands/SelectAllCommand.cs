/*
 * Selects all text in the editable text box inside a ComboBox parameter.
 */
namespace Zaldaren.Design.ErrorList.Commands;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

public sealed class SelectAllCommand : BaseErrorListCommand
{
    public override void Execute(object parameter)
    {
        if (parameter is ComboBox comboBox)
        {
            // ReSharper disable once PossibleNullReferenceException
            if (comboBox.Template?.FindName("PART_EditableTextBox", comboBox) is TextBox textBox)
            {
                textBox.SelectAll();
            }
        }
    }
}
