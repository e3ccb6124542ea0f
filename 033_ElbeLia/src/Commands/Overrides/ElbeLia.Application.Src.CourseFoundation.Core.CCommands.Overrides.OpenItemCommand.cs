/*
 * Defines the File menu Open entry as a submenu over the local-project and library-project open
 * commands, with OpenCommand passed through a third delegate to the base.
 */
#nullable disable

using System.Drawing;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using ElbeLia.Commands.FileMenu;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Commands.Overrides;

public sealed class OpenItemCommand : FileMenuSubmenuCommand
{
    /// <summary>
    /// The commands are looked up inside delegates, so each lookup runs only when the base calls
    /// the delegate, not when this line runs.
    /// </summary>
    public OpenItemCommand()
        : base(
            ElbeLia.Properties.Resources.FileMenuOpenHeading,
            () =>
            [
                Command.GetCommand<OpenLocalProjectCommand>(),
                Command.GetCommand<OpenLibraryProjectCommand>()
            ],
            () => Command.GetCommand<OpenCommand>())
    {
        Image = StockResources.GetSharedImage(StockImages.Open16x16);
    }

    public override string Text => Zaldaren.Design.Properties.Resources.OpenItemCommandText;

    public override string ToolTipTitle => Zaldaren.Design.Properties.Resources.OpenItemCommandToolTipTitle;

    /// <summary>
    /// Availability follows OpenLocalProjectCommand's own rule.
    /// </summary>
    protected override bool IsAvailable => OpenLocalProjectCommand.IsOpenAvailable();
}
