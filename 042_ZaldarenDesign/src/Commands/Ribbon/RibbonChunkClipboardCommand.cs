/*
 * Clipboard chunk with a private constructor and quick-access key "FO". Executing calls the base
 * OnExecute, whose body is empty.
 */
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class RibbonChunkClipboardCommand : RibbonChunkCommand
{
    private RibbonChunkClipboardCommand()
    {
        QuickAccessKey = "FO";
    }
    public override string Text => Resources.Clipboard;

    protected override void OnExecute(params object[] values)
    {
        base.OnExecute();
    }
}
