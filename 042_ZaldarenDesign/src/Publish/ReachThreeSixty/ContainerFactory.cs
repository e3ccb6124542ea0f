/*
 * Builds an Autofac container seeded with the caller's project metadata and publish folder, plus
 * everything Module registers.
 */
using Zaldaren.Model;
using Zaldaren.Windows.Forms.Publishing;
using Autofac;

namespace Zaldaren.Design.Publish.ReachThreeSixty;

static class ContainerFactory
{
    public static IContainer Create(IProjectMetadata projectMetadata, IPublishFolder publishFolder)
    {
        var containerBuilder = new ContainerBuilder();
        // ExternallyOwned means disposing the container leaves these caller-supplied objects
        // undisposed.
        containerBuilder.RegisterInstance(projectMetadata).ExternallyOwned();
        containerBuilder.RegisterInstance(publishFolder).ExternallyOwned();
        containerBuilder.RegisterModule<Module>();
        
        return containerBuilder.Build();
    }
}
