using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    /// <summary>
    /// A content library package library as the service offers it over remoting.
    /// </summary>
    public interface IContentLibraryPackageLibrary<out T> : ThreeSixty.Model.IContentLibraryPackageLibrary<T>, IPackageLibrary<T>
        where T : IContentLibraryPackageMeta
    {
    }
}
