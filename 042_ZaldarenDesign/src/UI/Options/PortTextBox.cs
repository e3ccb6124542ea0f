using System.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.UI.Options;

/// <summary>
/// A metro themed text box that allows users to enter numbers only.
/// </summary>
public sealed class PortTextBox : MetroTextBox
{
    protected override void OnKeyPress(KeyPressEventArgs e)
    {
        // Blocks every non-number character, except Backspace and other control keys. Pasted
        // text does not pass through this check.
        if (char.IsControl(e.KeyChar) == false && char.IsNumber(e.KeyChar) == false)
            e.Handled = true;

        base.OnKeyPress(e);
    }
}
