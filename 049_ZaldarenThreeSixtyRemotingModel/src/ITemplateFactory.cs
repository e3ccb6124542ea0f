/*
 * Combines the shared template-factory and template package-factory contracts, and adds a template
 * library and a slide metadata renderer.
 */
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    public interface ITemplateFactory : ThreeSixty.Model.ITemplateFactory, ThreeSixty.Model.IPackageFactory<ThreeSixty.Model.ITemplateMeta>
    {
        ITemplateLibrary Library { get; }

        ISlideMetaRenderer SlideMetaRenderer { get; }
    }
}
