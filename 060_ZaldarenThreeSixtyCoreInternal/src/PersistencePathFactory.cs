/*
 * Builds each path as a new PersistencePath, copying the given segments.
 */
using System.Collections.Generic;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class PersistencePathFactory: IPersistencePathFactory
    {
        public IPersistencePath Create(IEnumerable<string> path) => new PersistencePath(path);
    }
}
