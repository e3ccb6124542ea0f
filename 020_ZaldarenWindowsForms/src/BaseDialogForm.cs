using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// The base of the program's dialogs: a Metro dialog with the OK and Cancel buttons and the
    /// help link in its bottom panel.
    /// </summary>
    public class BaseDialogForm : MetroDialog
    {
    }
}
