using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    /// <summary>
    /// One template of the template manifest: its thumbnail, its slides and the product it is
    /// for. Each slide refers back to its template once the manifest is read.
    /// </summary>
    internal sealed class TemplateMeta : ContentLibraryPackageMeta, ITemplateMeta
    {
        [JsonProperty(Required = Required.Always)]
        public ApiAsset Thumbnail { get; set; }

        [JsonProperty(Required = Required.Always)]
        public List<SlideMeta> Slides { get; set; }

        [JsonProperty(Required = Required.Always)]
        public Product Product { get; set; }

        IApiAsset ITemplateMeta.Thumbnail => Thumbnail;

        IEnumerable<ISlideMeta> ITemplateMeta.Slides => Slides.Cast<ISlideMeta>().ToList();

        public bool Equals(ITemplateMeta other) => base.Equals(other);

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            foreach (var slide in Slides)
            {
                slide.PackageReference = this;
            }
        }
    }
}
