/*
 * Stub template factory whose Library and Localizer getters build a new dummy instance on every
 * read. Every other member throws NotSupportedException, including the Library reached through
 * IPackageFactory<ITemplateMeta>.
 */
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Packaging.Templates.Model
{
    internal sealed class DummyTemplateFactory : ITemplateFactory
    {
        public ITemplateLibrary Library => new DummyTemplateLibrary();

        public ILocalizer Localizer => new DummyLocalizer();

        public bool IsValid => throw new System.NotSupportedException();

        public ITemplateFileFactory TemplateFileFactory => throw new System.NotSupportedException();

        public ISlideMetaRenderer SlideMetaRenderer => throw new System.NotSupportedException();

        IPackageLibrary<ITemplateMeta> IPackageFactory<ITemplateMeta>.Library => throw new System.NotSupportedException();
    }
}
