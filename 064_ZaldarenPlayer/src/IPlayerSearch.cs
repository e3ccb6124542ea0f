/*
 * Describes one searchable entry: link type, id, title and search string with a per-language
 * variant, plus a slide bank flag.
 */
using Zaldaren.Bridgewater.Player;
using Zaldaren.Translation;

namespace Zaldaren.Player;

public interface IPlayerSearch
{
    PlayerLinkType PlayerLinkType { get; }

    string Id { get; }

    string Title { get; }

    string SearchString { get; }

    bool SlideBank { get; }

    string SearchStringForLanguage(ILanguage language);
}
