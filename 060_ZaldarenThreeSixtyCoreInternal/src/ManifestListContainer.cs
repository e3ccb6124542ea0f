/*
 * A list that serves as a manifest container and returns itself, not a copy, from ToList.
 */
using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class ManifestListContainer<TImplementor> : List<TImplementor>, IManifestContainer<TImplementor>
    {
        public List<TImplementor> ToList() => this;
    }
}
