/*
 * A package manifest for template metadata that carries separate filter sets for templates and for
 * slides.
 */
using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.Model
{
    public interface ITemplateManifest : IPackageManifest<ITemplateMeta>, IPackageManifest, IManifest<ITemplateMeta>
    {
        IEnumerable<IFilter> TemplateFilters { get; }

        IEnumerable<IFilter> SlideFilters { get; }
    }
}
