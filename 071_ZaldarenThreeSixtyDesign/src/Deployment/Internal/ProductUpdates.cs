/*
 * Holds two product sequences behind get-only properties; the constructor stores the references as
 * passed, without copying or null checks.
 */
using System.Collections.Generic;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Design.Deployment.Internal
{
    internal sealed class ProductUpdates : IProductUpdates
    {
        public IEnumerable<IProduct> Added { get; }

        public IEnumerable<IProduct> Removed { get; }

        public ProductUpdates(IEnumerable<IProduct> added, IEnumerable<IProduct> removed)
        {
            Added = added;
            Removed = removed;
        }
    }
}
