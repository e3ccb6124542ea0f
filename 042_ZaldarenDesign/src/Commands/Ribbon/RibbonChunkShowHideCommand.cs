/*
 * Grids-and-guides chunk that, when clicked, runs the command registered as "Guides".
 */
using Zaldaren.Design.Properties;
using Zaldaren.Windows.Forms.Commands;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class RibbonChunkShowHideCommand : RibbonChunkCommand
{
    internal RibbonChunkShowHideCommand()
    {
        // View changes are added so that enablement refreshes when the view switches.
        Events |= ProjectEvent.ViewChanged;
    }

    public override string Text => Resources.ChunkGridsAndGuidesText;

    protected override void OnExecute(params object[] values)
    {
        Command.GetCommand("Guides").Execute();
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        Visible = true;
        // Overrides the base's Enabled value so the chunk works only while a slide is being
        // edited.
        Enabled = EditingSlide;
    }
}
