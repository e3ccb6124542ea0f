/*
 * Carries one persistence path, given at construction and exposed read-only, with no further
 * behaviour.
 */
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.Core.Internal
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
