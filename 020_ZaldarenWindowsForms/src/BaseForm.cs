using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// The base of the program's plain (non-dialog) windows: a Metro styled form.
    /// </summary>
    public class BaseForm : MetroForm
    {
    }
}
