/*
 * Declares a hook for handing an IProducts collection to a component.
 */
using Zaldaren.ThreeSixty.Common.Startup;

namespace Zaldaren.ThreeSixty.Design.Deployment
{
    public interface IProductsDependent
    {
        void Initialize(IProducts products);
    }
}
