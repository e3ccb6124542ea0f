/*
 * Declares a factory producing one IProductProgressManager per given ProductFamily.
 */
using Zaldaren.Model;

namespace Zaldaren.ThreeSixty.Common.Deployment
{
    public interface IProductProgressManagerFactory
    {
        IProductProgressManager Create(ProductFamily family);
    }
}
