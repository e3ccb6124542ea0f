/*
 * Creates a product progress manager for a given product family, passing along the shared progress
 * manager factory.
 */
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Common.Deployment.Internal
{
    internal sealed class ProductProgressManagerFactory : IProductProgressManagerFactory
    {
        private readonly IProgressManagerFactory progressManagerFactory;

        public ProductProgressManagerFactory(IProgressManagerFactory progressManagerFactory)
        {
            this.progressManagerFactory = progressManagerFactory;
        }

        /// <summary>
        /// Each call returns a new manager with no current operation.
        /// </summary>
        public IProductProgressManager Create(ProductFamily family)
        {
            return new ProductProgressManager(productFamily: family,
                                              progressManagerFactory: progressManagerFactory);
        }
    }
}
