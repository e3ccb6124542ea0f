using System.Windows.Controls;

namespace Zaldaren.Wpf.View
{
    /// <summary>
    /// A label shown beside an information icon, as the dialogs' markup places it; its content is the text.
    /// </summary>
    public class LabelWithIcon : Label
    {
    }
}
