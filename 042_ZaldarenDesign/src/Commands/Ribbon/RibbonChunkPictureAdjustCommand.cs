/*
 * Picture adjust chunk that provides only the Adjust caption. Executing calls the base OnExecute,
 * whose body runs no action.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon.Widgets;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class RibbonChunkPictureAdjustCommand : RibbonChunkCommand
{
    internal RibbonChunkPictureAdjustCommand()
    {
    }
    public override string Text => Resources.Adjust;

    protected override void OnExecute(params object[] values)
    {
        base.OnExecute();
    }
}
