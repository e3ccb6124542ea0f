/*
 * Creates a product progress manager for a product family.
 */
using Zaldaren.Model;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal interface IProductProgressManagerFactory
    {
        IProductProgressManager Create(ProductFamily family);
    }
}
