/*
 * Supplies template manifest data by combining the package manifest data provider contracts with
 * the same template and slide filter sets that ITemplateManifest has.
 */
using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.Model
{
    public interface ITemplateManifestDataProvider : IPackageManifestDataProvider<ITemplateMeta>, IPackageManifestDataProvider, IManifestDataProvider<ITemplateMeta>, IManifest<ITemplateMeta>
    {
        IEnumerable<IFilter> TemplateFilters { get; }

        IEnumerable<IFilter> SlideFilters { get; }
    }
}
