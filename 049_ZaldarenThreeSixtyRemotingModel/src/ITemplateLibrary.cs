using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    /// <summary>
    /// The template library as the service offers it over remoting.
    /// </summary>
    public interface ITemplateLibrary : ThreeSixty.Model.ITemplateLibrary, IContentLibraryPackageLibrary<ITemplateMeta>
    {
    }
}
