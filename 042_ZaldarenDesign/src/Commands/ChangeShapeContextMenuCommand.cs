/*
 * Registers the inherited shape-changing behavior under the context-menu name, with its own
 * display text.
 */
namespace Zaldaren.Design.Commands;

using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Windows.Forms;

[Command("ChangeShapeContextMenu")]
internal sealed class ChangeShapeContextMenuCommand : ChangeShapeCommand
{
    public override string Text => Properties.Resources.ChangeShapeCommandText;
}
