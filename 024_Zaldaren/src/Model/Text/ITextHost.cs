/*
 * Lets a text control call back into its host for the spell checker, mouse-event transforms,
 * content resizing, the context menu and variable values.
 */
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Enums;

namespace Zaldaren.Model.Text;

public interface ITextHost
{
    ISpellChecker SpellChecker { get; }
    MouseEventArgs TransformMouseEvent(MouseEventArgs e);

    void ResizeContent();
    void ShowContextMenu(ITextRange wordRange, SpellCheckResult spellCheckResult, Point position);
    VariableReplacement GetVariableReplacement(string variableName);
}
