namespace Zaldaren.Design.Commands;

using System;
using System.Collections.Generic;
using Zaldaren.Windows.Forms;

/// <summary>
/// The captions entry of the timeline's context menu: its sub-commands add or edit the captions of
/// the selected audio or video. Each of them shows itself only where it applies (add without a
/// captions asset, edit with one).
/// </summary>
[Command("CaptionsContextMenu")]
public sealed class CaptionsContextMenuCommand : BaseCommand
{
    public CaptionsContextMenuCommand()
    {
        this.Image = global::Zaldaren.Resources.Properties.Resources.ClosedCaptionEdit;
    }

    public override string Text => Properties.Resources.Captions;

    /// <summary>
    /// A new list is built on every read, so commands are looked up again each time.
    /// </summary>
    public IReadOnlyList<Tuple<ICommand, string>> SubCommands => CreateSubCommands();

    private static List<Tuple<ICommand, string>> CreateSubCommands()
        => new()
        {
            Tuple.Create(Command.GetCommand("RibbonContextMenuAddAudioCaptions"), string.Empty),
            Tuple.Create(Command.GetCommand("RibbonContextMenuEditAudioCaptions"), string.Empty),
            Tuple.Create(Command.GetCommand("RibbonContextMenuAddVideoCaptions"), string.Empty),
            Tuple.Create(Command.GetCommand("RibbonContextMenuEditVideoCaptions"), string.Empty)
        };
}
