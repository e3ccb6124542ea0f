/*
 * Builds the remote-facing template factory by wrapping each part of an inner factory once, at
 * construction. The library, localizer, template file factory and slide meta renderer each get a
 * remoting wrapper, and IsValid is copied as a value. Explicit interface members let the same
 * objects serve the inner model interfaces.
 */
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Remoting.Model;
using System;

namespace Zaldaren.ThreeSixty.Remoting.Server.Internal
{
    internal sealed class TemplateFactory : MarshalByRefObject, Remoting.Model.ITemplateFactory
    {
        private readonly TemplateLibrary templateLibrary;
        private readonly Localizer localizer;
        /// <summary>
        /// Read once in the constructor, so later changes to the inner factory's IsValid are not
        /// seen.
        /// </summary>
        private readonly bool isValid;
        private readonly TemplateFileFactory templateFileFactory;
        private readonly SlideMetaRenderer slideMetaRenderer;

        public Remoting.Model.ITemplateLibrary Library => templateLibrary;

        ThreeSixty.Model.ITemplateLibrary ThreeSixty.Model.ITemplateFactory.Library => Library;

        ThreeSixty.Model.IPackageLibrary<ITemplateMeta> ThreeSixty.Model.IPackageFactory<ITemplateMeta>.Library => Library;

        public ThreeSixty.Model.ILocalizer Localizer => localizer;

        public bool IsValid => isValid;

        public ThreeSixty.Model.ITemplateFileFactory TemplateFileFactory => templateFileFactory;

        public Remoting.Model.ISlideMetaRenderer SlideMetaRenderer => slideMetaRenderer;

        /// <summary>
        /// Through the inner model interface this member throws NotSupportedException, so callers
        /// must use the Remoting SlideMetaRenderer above.
        /// </summary>
        ThreeSixty.Model.ISlideMetaRenderer ThreeSixty.Model.ITemplateFactory.SlideMetaRenderer => throw new NotSupportedException();

        public TemplateFactory(ThreeSixty.Model.ITemplateFactory templateFactory, IClientInfo clientInfo)
        {
            templateLibrary = new TemplateLibrary(templateFactory.Library, clientInfo);
            localizer = new Localizer(templateFactory.Localizer);
            isValid = templateFactory.IsValid;
            templateFileFactory = new TemplateFileFactory(templateFactory.TemplateFileFactory);
            slideMetaRenderer = new SlideMetaRenderer(templateFactory.SlideMetaRenderer);
        }

        public void Dispose()
        {
            // Only the template library is disposed here.
            templateLibrary.Dispose();
        }
    }
}
