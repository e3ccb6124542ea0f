/*
 * Content library chunk that derives directly from BaseCommand, so it does not use the chunk
 * base's Enabled-and-Visible update rule.
 */
using Zaldaren.ContentLibrary.Resources.Properties;
using Zaldaren.Model;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class RibbonChunkContentLibraryCommand : BaseCommand, IInitializable
{
    public override string Text => Resources.ContentLibrary;

    public override string ToolTipTitle => string.Empty;

    internal RibbonChunkContentLibraryCommand() 
    {
        Image = StockResources.GetSharedImage(StockImages.Gamepad);
    }

    /// <summary>
    /// Visible and Enabled are set once here, and the empty OnUpdate below leaves them unchanged on
    /// later refreshes.
    /// </summary>
    public void Initialize()
    {
        Visible = true;
        Enabled = true;
    }

    protected override void OnUpdate()
    {

    }

    protected override void OnExecute(params object[] values)
    {
    }
}
