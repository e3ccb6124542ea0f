using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    /// <summary>
    /// A package library as the service offers it to its clients.
    /// </summary>
    public interface IPackageLibrary<out T> : ThreeSixty.Model.IPackageLibrary<T> where T : IPackageMeta
    {
    }
}
