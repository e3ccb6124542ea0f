/*
 * Combines the shared product-factory and product package-factory contracts and adds the remoting
 * product library. The ThreeSixty.Model prefix is needed because, inside this namespace, the bare
 * name IProductFactory would resolve to this interface itself.
 */
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    public interface IProductFactory : ThreeSixty.Model.IProductFactory, ThreeSixty.Model.IPackageFactory<ThreeSixty.Model.IProductMeta>
    {
        IProductLibrary Library { get; }
    }
}
