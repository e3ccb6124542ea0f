/*
 * Bundles the template library, template file factory, slide renderer and localizer into one
 * factory that exposes each of them and reports whether it is usable.
 */
using Zaldaren.ThreeSixty.Model;
using System.Linq;

namespace Zaldaren.ContentLibrary.Core.Internal
{
    internal sealed class TemplateFactory : ITemplateFactory, IPackageFactory<ITemplateMeta>
    {
        private readonly ITemplateLibrary templateLibrary;
        private readonly ITemplateFileFactory templateFileFactory;
        private readonly ISlideMetaRenderer slideMetaRenderer;
        private readonly ILocalizer localizer;

        public ITemplateLibrary Library => templateLibrary;
        /// <summary>
        /// The package-factory view returns the same library as the public property.
        /// </summary>
        IPackageLibrary<ITemplateMeta> IPackageFactory<ITemplateMeta>.Library => Library;
        public ILocalizer Localizer => localizer;

        /// <summary>
        /// The factory counts as valid only when the library lists at least one template meta and
        /// the localizer is valid.
        /// </summary>
        public bool IsValid => Library.Metas.Any() && localizer.IsValid;

        public ITemplateFileFactory TemplateFileFactory => templateFileFactory;

        public ISlideMetaRenderer SlideMetaRenderer => slideMetaRenderer;

        public TemplateFactory(
            ITemplateLibrary templateLibrary,
            ITemplateFileFactory templateFileFactory,
            ISlideMetaRenderer slideMetaRenderer,
            ILocalizer localizer)
        {
            this.templateLibrary = templateLibrary;
            this.templateFileFactory = templateFileFactory;
            this.slideMetaRenderer = slideMetaRenderer;
            this.localizer = localizer;
        }
    }
}
