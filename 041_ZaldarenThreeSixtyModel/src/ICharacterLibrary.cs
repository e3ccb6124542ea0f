/*
 * A content-library package library of character metas that adds pose filters.
 */
using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.Model
{
    public interface ICharacterLibrary : IContentLibraryPackageLibrary<ICharacterMeta>
    {
        IEnumerable<IFilter> PoseFilters { get; }
    }
}
