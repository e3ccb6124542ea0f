/*
 * Exposes the list of searchable entries for content.
 */
using System.Collections.Generic;

namespace Zaldaren.Player;

public interface IPlayerSearchProvider
{
    IList<IPlayerSearch> SearchData { get; }
}
