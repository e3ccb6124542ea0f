/*
 * Builds the FontPublisher product's Autofac container by adding Module's registrations to the
 * shared product registrations.
 */
using Zaldaren.ApplicationManager;
using Autofac;

namespace Zaldaren.FontPublisher.DependencyInjection
{
    internal sealed class ContainerFactory : ProductContainerFactory
    {
        public ContainerFactory()
            : base(Model.Product.FontPublisher)
        {
        }

        protected override void RegisterComponents(ContainerBuilder containerBuilder)
        {
            // Base registrations are added first, so Autofac's default lets Module's registrations
            // win for the same service.
            base.RegisterComponents(containerBuilder);
            containerBuilder.RegisterModule(new Module());
        }
    }
}
