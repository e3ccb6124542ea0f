/*
 * Runs the base update and then replaces only Enabled, so the right-to-left button works only
 * while the focused question text box supports formatting.
 */
namespace ElbeLia.Commands.FormViewCommands;

using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.UI.Ribbon;

internal sealed class FormViewParagraphRightToLeftCommand : RibbonParagraphRightToLeftCommand
{
    protected override void OnUpdate()
    {
        base.OnUpdate();
        Enabled = RibbonChunkFormViewTextCommand.EditorSupportsFormatting;
    }
}
