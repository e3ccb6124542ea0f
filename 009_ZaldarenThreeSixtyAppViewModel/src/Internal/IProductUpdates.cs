/*
 * Describes a change to a product set as the products added and the products removed.
 */
using Zaldaren.ThreeSixty.Model;
using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal interface IProductUpdates
    {
        IEnumerable<IProduct> Added { get; }
        IEnumerable<IProduct> Removed { get; }
    }
}
