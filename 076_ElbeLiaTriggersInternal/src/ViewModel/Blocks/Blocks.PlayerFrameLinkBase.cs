/*
 * Exposes a player frame link's name as an editable text entry, reading and writing the link
 * object directly.
 */
namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

#nullable enable
using System.Drawing;
using Zaldaren.Design.Publish.Player;
using ElbeLia.Triggers.Properties;

internal sealed class PlayerFrameLinkNameBlock(PlayerFrameLink playerFrameLink) : Block, ITextEntryBlock
{
    private readonly PlayerFrameLink playerFrameLink = playerFrameLink;

    public override Color Color { get; }
    public override Color ColorSelected { get; }
    public override string DisplayText => Resources.tab_name;
    /// <summary>
    /// Null, empty or whitespace-only names are invalid.
    /// </summary>
    public bool IsValid => !string.IsNullOrWhiteSpace(this.Value);

    public string Value
    {
        get => this.playerFrameLink.Link;
        // Writes go straight to the link, with no change action around them.
        set => this.playerFrameLink.Link = value;
    }
}
