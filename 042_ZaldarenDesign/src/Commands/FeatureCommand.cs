/*
 * Base class that ties a command's visibility and enabled state to whether its Feature is
 * available. It checks this at initialization and on every update, and listens for feature changes
 * in addition to its subclass's events.
 */
using Zaldaren.Configuration;
using Zaldaren.Model;

using Autofac;

namespace Zaldaren.Design.Commands;

public abstract class FeatureCommand : BaseCommand, IInitializable
{
    public abstract IFeature? Feature { get; }

    /// <summary>
    /// The service is resolved from the container on each access and not cached.
    /// </summary>
    private static IFeatureService FeatureService
    {
        get { return ContainerFactoryBase.Container.Resolve<IFeatureService>(); }
    }


    protected FeatureCommand()
    {
        Events |= ProjectEvent.FeaturesChanged;
    }

    public void Initialize()
    {
        Visible = FeatureService.IsAvailable(Feature);
        Enabled = FeatureService.IsAvailable(Feature);
    }

    protected override void OnUpdate()
    {
        Visible = FeatureService.IsAvailable(Feature);
        Enabled = FeatureService.IsAvailable(Feature);
    }
}
