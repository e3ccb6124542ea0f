/*
 * Action chunk command; its OnExecute override has an empty body, so a click runs no action.
 */
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public class RibbonChunkButtonActionCommand : RibbonChunkCommand
{
    public override string Text => Resources.Action;

    protected override void OnExecute(params object[] values)
    {

    }
}
