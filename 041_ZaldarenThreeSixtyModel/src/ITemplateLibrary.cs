/*
 * A content library of template packages that also exposes filters for slides.
 */
using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.Model
{
    public interface ITemplateLibrary : IContentLibraryPackageLibrary<ITemplateMeta>, IPackageLibrary<ITemplateMeta>
    {
        IEnumerable<IFilter> SlideFilters { get; }
    }
}
