/*
 * IsInputKey returns a nullable bool, so a handler can also give no answer.
 */
using System.Windows.Forms;

namespace Zaldaren.Model.Text;

public interface ITextInputKeyHandler
{
    bool? IsInputKey(Keys keyData);
}
