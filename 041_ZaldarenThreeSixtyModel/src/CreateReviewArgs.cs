/*
 * Extends the review update arguments with project, platform and product; the constructor gives a
 * fresh platform source and a fixed default product so neither starts unset.
 */
using System;
using Zaldaren.Model;

namespace Zaldaren.ThreeSixty.Model
{
    [Serializable]
    public record CreateReviewArgs : UpdateReviewArgs
    {
        public CreateReviewArgs()
        {
            Platform = new ReviewPlatformSource();
            Product = Product.Storyline;
        }

        public string ProjectId { get; set; }

        public ReviewPlatformSource Platform { get; set; }

        public Product Product { get; set; }
    }
}
