/*
 * Describes one outline entry: link type, id, expand flag and text with a per-language variant. It
 * also says whether the entry is a group and holds its nested outline.
 */
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Translation;

namespace Zaldaren.Player;

public interface IPlayerOutlineItem
{
    PlayerLinkType PlayerLinkType { get; }

    string Id { get; }

    bool Expand { get; }

    string Text { get; }

    string TextForLanguage(ILanguage language);

    bool IsGroup { get; }

    IPlayerOutline SubItems { get; }
}
