/*
 * Immutable storage item that is identified only by the path it is given at construction.
 */
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class PersistenceItem : IPersistenceItem
    {
        private readonly IPersistencePath path;
        public IPersistencePath Path => path;

        public PersistenceItem(IPersistencePath path)
        {
            this.path = path;
        }
    }
}
