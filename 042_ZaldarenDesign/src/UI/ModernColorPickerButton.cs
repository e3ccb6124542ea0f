using System.Windows.Controls;

namespace Zaldaren.Design.UI
{
    /// <summary>
    /// The WPF button that opens the colour picker, as the dialogs' markup places it.
    /// </summary>
    public class ModernColorPickerButton : Button
    {
    }
}
