/*
 * Extends the package factory for template metadata with its library, its template file factory
 * and its slide metadata renderer.
 */
namespace Zaldaren.ThreeSixty.Model
{
    public interface ITemplateFactory : IPackageFactory<ITemplateMeta>
    {
        ITemplateLibrary Library { get; }

        ITemplateFileFactory TemplateFileFactory { get; }

        ISlideMetaRenderer SlideMetaRenderer { get; }
    }
}
