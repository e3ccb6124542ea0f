/*
 * Defines the File menu Save As entry as a submenu over the local and library save-as commands,
 * with SaveAsCommand passed through a third delegate.
 */
#nullable disable

using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using ElbeLia.Commands.FileMenu;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Commands.Overrides;

public sealed class SaveAsItemCommand : FileMenuSubmenuCommand
{
    public SaveAsItemCommand()
        : base(
            ElbeLia.Properties.Resources.FileMenuSaveAsHeading,
            () =>
            [
                Command.GetCommand<SaveAsLocalProjectCommand>(),
                Command.GetCommand<SaveAsLibraryProjectCommand>()
            ],
            () => Command.GetCommand<SaveAsCommand>())
    {
        Image = StockResources.GetSharedImage(StockImages.SaveAs16x16);

        // Adds FeaturesChanged to the project events that trigger an update, on top of those the
        // base already listens for.
        Events |= ProjectEvent.FeaturesChanged;
    }

    public override string Text => Zaldaren.Design.Properties.Resources.SaveAsItemCommandText;

    public override string ToolTipTitle => string.Empty;

    /// <summary>
    /// Available only when HasProject is true.
    /// </summary>
    protected override bool IsAvailable => HasProject;
}
