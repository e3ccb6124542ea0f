/*
 * Request body for creating a review from one package, with lowercase or snake_case JSON names.
 * Properties are init-only, so values are fixed at construction or in an object initializer. The
 * constructor pre-fills platform, product and an empty variant list, and an initializer may
 * replace any of them.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Zaldaren.Model;

namespace Zaldaren.ThreeSixty.Model
{
    [Serializable]
    public record CreateReviewSinglePackageArgs
    {
        public CreateReviewSinglePackageArgs()
        {
            Platform = new ReviewPlatformSource();
            Product = Product.Storyline;
            Variants = new List<VariantInfo>();
        }

        [JsonProperty(PropertyName = "platform")]
        public ReviewPlatformSource Platform { get; init; }

        [JsonProperty(PropertyName = "product")]
        public Product Product { get; init; }

        [JsonProperty(PropertyName = "package")]
        public ReviewPackage Package { get; init; }

        [JsonProperty(PropertyName = "thumbnail")]
        public ReviewPackage Thumbnail { get; init; }

        /// <summary>
        /// A request that sets no stack id carries Guid.Empty here.
        /// </summary>
        [JsonProperty(PropertyName = "stack_id")]
        public Guid StackId { get; init; }

        [JsonProperty(PropertyName = "source")]
        public SourceLanguageInfo SourceLanguage { get; init; }

        [JsonProperty(PropertyName = "variants")]
        public List<VariantInfo> Variants { get; init; }
    }
}
