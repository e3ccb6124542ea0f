/*
 * Exposes a model review-item meta renderer to remoting clients by handing each Render call to
 * Convert.ToBytes and returning the resulting byte array.
 */
using System;
using Zaldaren.ThreeSixty.Remoting.Model;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Server.Internal
{
    internal sealed class ReviewItemMetaRenderer : MarshalByRefObject, Remoting.Model.IReviewItemMetaRenderer
    {
        private readonly ThreeSixty.Model.IReviewItemMetaRenderer reviewItemMetaRenderer;

        public ReviewItemMetaRenderer(ThreeSixty.Model.IReviewItemMetaRenderer reviewItemMetaRenderer)
        {
            this.reviewItemMetaRenderer = reviewItemMetaRenderer;
        }

        public byte[] Render(string reviewItemId)
        {
            return Convert.ToBytes(() => reviewItemMetaRenderer.Render(reviewItemId));
        }
    }
}
