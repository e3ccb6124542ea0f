/*
 * Deserialized product manifest whose required Products list serves as its metas; deserialization
 * fails when that property is absent.
 */
using Zaldaren.ThreeSixty.Model;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class ProductManifest : PackageManifest<IProductMeta>
    {
        [JsonProperty(Required = Required.Always)]
        public List<ProductMeta> Products { get; set; }

        public override IEnumerable<IProductMeta> Metas => Products;
    }
}
