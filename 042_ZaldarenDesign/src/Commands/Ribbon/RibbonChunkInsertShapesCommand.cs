/*
 * Insert-shapes chunk that takes its caption from the shared resource assembly and starts visible.
 */
using Zaldaren.Resources.Properties;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Resources.Properties.Resources;

public sealed class RibbonChunkInsertShapesCommand : RibbonChunkCommand
{
    public override string Text => Resources.InsertShapes;

    public RibbonChunkInsertShapesCommand()
    {
        Visible = true;
    }
}
