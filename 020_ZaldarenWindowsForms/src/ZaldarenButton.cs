using System.ComponentModel;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// The toolkit's plain push button: a <see cref="BaseButton"/> that the designers place with
    /// an image, a text and a tooltip.
    /// </summary>
    [ToolboxItem(true)]
    public class ZaldarenButton : BaseButton
    {
    }
}
