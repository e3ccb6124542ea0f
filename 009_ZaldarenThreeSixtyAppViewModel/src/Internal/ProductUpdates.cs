/*
 * Holds the added and removed products of an update. Both sequences are stored exactly as passed,
 * with no copying or null checks.
 */
using Zaldaren.ThreeSixty.Model;
using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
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
