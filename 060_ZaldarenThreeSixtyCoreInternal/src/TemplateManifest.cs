/*
 * Holds a deserialized template manifest with template filters, slide filters and template
 * metadata, and exposes each list through the package manifest and template manifest interfaces.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Remoting.Model;
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class TemplateManifest : PackageManifest<Model.ITemplateMeta>, Model.ITemplateManifest {
        /// <summary>
        /// With DisallowNull, Json.NET accepts the property being absent but rejects an explicit
        /// null value for it.
        /// </summary>
        [JsonProperty(Required = Required.DisallowNull)]
        public List<Filter> Filters { get; set; }
        
        [JsonProperty(Required = Required.DisallowNull)]
        public List<Filter> SlideFilters { get; set; }
        
        [JsonProperty(Required = Required.DisallowNull)]
        public List<TemplateMeta> Templates { get; set; }

        /// <summary>
        /// Each read builds a new list from Templates.
        /// </summary>
        public override IEnumerable<Model.ITemplateMeta> Metas => Templates.Cast<Model.ITemplateMeta>().ToList();

        /// <summary>
        /// Explicit implementations provide the interface views without clashing with the public
        /// SlideFilters list of the same name.
        /// </summary>
        IEnumerable<Model.IFilter> ITemplateManifest.TemplateFilters => Filters.Cast<Model.IFilter>().ToList();
        IEnumerable<Model.IFilter> ITemplateManifest.SlideFilters => SlideFilters.Cast<Model.IFilter>().ToList();
    }
}
