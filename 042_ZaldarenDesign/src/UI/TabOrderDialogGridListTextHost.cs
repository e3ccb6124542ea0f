/*
 * Hands each text control a new GridListTextHost wrapping it, for the tab order grid list.
 */
using Zaldaren.Model.Text;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.UI;

internal class TabOrderDialogGridListTextHost : ITextHostProvider
{
    public ITextHost GetTextHost(ITextControl textControl)
    {
        return new GridListTextHost(textControl);
    }
}
