using System.Windows.Controls;

namespace Zaldaren.Wpf.Controls
{
    /// <summary>
    /// A text block that takes its look from the styles of the views that place it.
    /// </summary>
    public class StyledTextBlock : TextBlock
    {
    }
}
