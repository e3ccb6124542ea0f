/*
 * Template manifest provider that also exposes the template and slide filter lists from the latest
 * manifest.
 */
using System.Collections.Generic;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.Core.Internal
{ 
    internal sealed class TemplateManifestDataProvider : PackageManifestDataProvider<ITemplateMeta>, ITemplateManifestDataProvider
    {
        public IEnumerable<IFilter> TemplateFilters { get; private set; }
        public IEnumerable<IFilter> SlideFilters { get; private set; }

        public TemplateManifestDataProvider(ITypePersistence<ITemplateManifest> manifestPersistence)
            : base(new PackageManifestTypePersistence<ITemplateManifest, ITemplateMeta>(manifestPersistence))
        {
            // Both lists start empty, so readers see no filters rather than null before the first
            // manifest update.
            TemplateFilters = new List<IFilter>();
            SlideFilters = new List<IFilter>();
        }

        protected override void UpdateManifest(IPackageManifest<ITemplateMeta> manifest)
        {
            // Base processing runs first. The casts then require the manifest to be an
            // ITemplateManifest, or they throw InvalidCastException.
            base.UpdateManifest(manifest);

            TemplateFilters = ((ITemplateManifest) manifest).TemplateFilters;
            SlideFilters = ((ITemplateManifest) manifest).SlideFilters;
        }
    }
}
