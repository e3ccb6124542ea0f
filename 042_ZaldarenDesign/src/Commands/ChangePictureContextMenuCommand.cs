using System.Collections.Generic;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands;

/// <summary>
/// The picture's context menu entry that offers replacing the picture, like the character's and
/// the audio's: its sub-commands are the ways to pick the new picture (the replace picture pop-up
/// lists them). Only the commands that stand are listed.
/// </summary>
[Command("ChangePictureContextMenu")]
internal sealed class ChangePictureContextMenuCommand : ChangePictureFromFileCommand
{
    private List<ICommand>? subCommands;

    public ChangePictureContextMenuCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.ReplacePicture);
    }

    public override string Text => Zaldaren.Design.Properties.Resources.ReplacePictureCommandText;

    /// <summary>
    /// Built once on first read: from a file, then from the media library when that command is
    /// loaded.
    /// </summary>
    public IReadOnlyList<ICommand> SubCommands => subCommands ??= CreateSubCommands();

    private static List<ICommand> CreateSubCommands()
    {
        List<ICommand> commands = new() { Command.GetCommand<ChangePictureFromFileCommand>() };
        if (Command.GetCommand("ChangePictureFromMediaLibrary") is { } mediaLibrary)
        {
            commands.Add(mediaLibrary);
        }

        return commands;
    }
}
