/*
 * Context-menu entry for replacing a video. It inherits the from-file replacement behavior and
 * adds a movie icon, a language-aware label and sub-commands. Each sub-command is paired with a
 * group name: empty for the four replacement sources and "remove" for the two removal commands.
 */
namespace Zaldaren.Design.Commands;

using System;
using System.Collections.Generic;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;

[Command("ChangeVideoContextMenu")]
public sealed class ChangeVideoContextMenuCommand : ChangeVideoFromFileCommand
{
    private const string RemoveGroupName = "remove";

    public ChangeVideoContextMenuCommand()
    {
        this.Image = StockResources.GetSharedImage(StockImages.Movie);
    }

    public override string Text
    {
        get
        {
            // When a non-primary language is displayed, its two-letter name is appended in upper
            // case; a TwoLetterName of "de" gives "(DE)".
            if (!Project.Languages.IsDisplayingPrimaryLanguage())
            {
                return Properties.Resources.ReplaceVideoCommandText + " (" + Project.Languages.DisplayLanguage.TwoLetterName.ToUpperInvariant() + ")";
            }

            // An empty string is returned if the resource text is null.
            return Properties.Resources.ReplaceVideoCommandText ?? string.Empty;
        }
    }

    /// <summary>
    /// Each read builds a new list and looks every command up again, two of them by name string
    /// instead of by type.
    /// </summary>
    public IReadOnlyList<Tuple<ICommand, string>> SubCommands => CreateSubCommands();

    private static List<Tuple<ICommand, string>> CreateSubCommands()
        => new()
        {
            Tuple.Create((ICommand)Command.GetCommand<ChangeVideoFromFileCommand>(), string.Empty),
            Tuple.Create((ICommand)Command.GetCommand<ChangeVideoFromStockVideosCommand>(), string.Empty),
            Tuple.Create(Command.GetCommand("ChangeVideoFromMediaLibrary"), string.Empty),
            Tuple.Create(Command.GetCommand("ChangeVideoFromAiAvatar"), string.Empty),
            Tuple.Create((ICommand)Command.GetCommand<RemoveDisplayLanguageVideoCommand>(), RemoveGroupName),
            Tuple.Create((ICommand)Command.GetCommand<RemoveVariantsVideoCommand>(), RemoveGroupName)
        };
}
