/*
 * Untitled chunk command that also refreshes on project change. Each update only sets it visible,
 * replacing the base update logic.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;

namespace ElbeLia.Commands;

public sealed class RibbonChunkCheckersCommand : RibbonChunkCommand
{
    public override string Text => string.Empty;

    public RibbonChunkCheckersCommand()
    {
        Events |= ProjectEvent.CurrentProjectChanged;
    }

    protected override void OnUpdate()
    {
        Visible = true;
    }
}
