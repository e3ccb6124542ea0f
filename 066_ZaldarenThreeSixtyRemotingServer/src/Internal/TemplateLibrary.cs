/*
 * Wraps a server-side template library so that each template meta and slide filter crosses the
 * remoting boundary as a model object from the remoting layer; each getter builds a new list on
 * every read.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ThreeSixty.Remoting.Model;

namespace Zaldaren.ThreeSixty.Remoting.Server.Internal
{
    internal sealed class TemplateLibrary : ContentLibraryPackageLibrary<ThreeSixty.Model.ITemplateMeta>, ITemplateLibrary
    {
        public override IEnumerable<ThreeSixty.Model.ITemplateMeta> Metas
        {
            get
            {
                return Library.Metas.Select(meta => new Remoting.Model.TemplateMeta(meta)).ToList();
            }
        }

        public IEnumerable<ThreeSixty.Model.IFilter> SlideFilters
        {
            get
            {
                // The base class stores the library under the general package-library type, so it
                // is cast back to the template library here to reach its slide filters.
                return ((ThreeSixty.Model.ITemplateLibrary)Library).SlideFilters.Select(filter => new Remoting.Model.Filter(filter)).ToList();
            }
        }

        public TemplateLibrary(ThreeSixty.Model.ITemplateLibrary templateLibrary, ThreeSixty.Model.IClientInfo clientInfo) : base(templateLibrary, clientInfo)
        {
        }
    }
}
