/*
 * Supplies manifest data for character metas, with the same character and pose filter sets that
 * the manifest exposes.
 */
using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.Model
{
    public interface ICharacterManifestDataProvider : IPackageManifestDataProvider<ICharacterMeta>
    {
        IEnumerable<IFilter> CharacterFilters { get; }

        IEnumerable<IFilter> PoseFilters { get; }
    }
}
