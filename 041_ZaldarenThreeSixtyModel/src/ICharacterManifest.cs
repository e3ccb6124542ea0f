/*
 * A package manifest of character metas that carries two filter sets, one for characters and one
 * for poses.
 */
using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.Model
{
    public interface ICharacterManifest : IPackageManifest<ICharacterMeta>
    {
        IEnumerable<IFilter> CharacterFilters { get; }

        IEnumerable<IFilter> PoseFilters { get; }
    }
}
