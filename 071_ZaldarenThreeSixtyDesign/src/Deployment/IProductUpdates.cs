/*
 * Declares a change set of products, split into those added and those removed.
 */
using System.Collections.Generic;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Design.Deployment
{
    public interface IProductUpdates
    {
        IEnumerable<IProduct> Added { get; }

        IEnumerable<IProduct> Removed { get; }
    }
}
