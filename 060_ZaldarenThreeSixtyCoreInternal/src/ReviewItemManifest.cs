/*
 * Review item manifest stored as a list of concrete metas; each read of the interface view returns
 * a new list cast to IReviewItemMeta.
 */
using Zaldaren.ThreeSixty.Model;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class ReviewItemManifest : List<ReviewItemMeta>, IManifest<IReviewItemMeta>
    {
        IEnumerable<IReviewItemMeta> IManifest<IReviewItemMeta>.Metas => this.Cast<IReviewItemMeta>().ToList();
    }
}
