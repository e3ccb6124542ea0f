using System.Collections.Generic;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.Core.Internal.Subscription
{
    /// <summary>
    /// Template library over the template manifest; a downloaded template is valid when its
    /// package loads.
    /// </summary>
    internal sealed class TemplateLibrary : ContentLibraryPackageLibrary<ITemplateMeta>, ITemplateLibrary
    {
        private readonly ITemplateManifestDataProvider templateManifestDataProvider;

        public override IEnumerable<IFilter> Filters
        {
            get { return templateManifestDataProvider.TemplateFilters; }
        }

        public IEnumerable<IFilter> SlideFilters
        {
            get { return templateManifestDataProvider.SlideFilters; }
        }

        public TemplateLibrary(ITemplateManifestDataProvider templateManifestDataProvider, IPackageDownloader<ITemplateMeta> templateDownloader, IPackageAssetFactory<ITemplateMeta> templateAssetFactory)
            : base(templateManifestDataProvider, templateDownloader, templateAssetFactory)
        {
            this.templateManifestDataProvider = templateManifestDataProvider;
        }

        protected override bool IsPackageValid(string packageId)
        {
            return PackageAssetFactory.LoadPackage(FindMatch(packageId)) != null;
        }

        protected override IEnumerable<ITemplateMeta> FilterInvalidMetas(IEnumerable<ITemplateMeta> metas)
        {
            return metas;
        }
    }
}
