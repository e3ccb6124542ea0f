/*
 * Builds the Autofac container for this publish flow from three caller-supplied objects plus the
 * ThreeSixtyModule registrations.
 */
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms.Publishing;
using Autofac;
using IContainer = Autofac.IContainer;
using Zaldaren.Model;

namespace Zaldaren.Design.Publish.ThreeSixty.ViewModel;

internal static class ContainerFactory
{
    public static IContainer Create(IProjectMetadata projectMetadata, IPublishFolder publishFolder, IReviewItemFactory reviewItemFactory)
    {
        var containerBuilder = new ContainerBuilder();

        // ExternallyOwned stops the container from disposing these instances when it is disposed;
        // the caller still owns them.
        containerBuilder.RegisterInstance(projectMetadata).ExternallyOwned();
        containerBuilder.RegisterInstance(publishFolder).ExternallyOwned();
        containerBuilder.RegisterInstance(reviewItemFactory).ExternallyOwned();
        containerBuilder.RegisterModule<ThreeSixtyModule>();

        return containerBuilder.Build();
    }
}
