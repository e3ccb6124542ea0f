/*
 * Asynchronous command whose visibility and enablement follow whether its Feature is available.
 * Availability is asked of an IFeatureService resolved from the Autofac container. The constructor
 * adds FeaturesChanged to Events, and both Initialize and OnUpdate apply the same availability
 * check.
 */
using Zaldaren.Configuration;
using Zaldaren.Model;
using Autofac;

namespace Zaldaren.Design.Commands;

public abstract class AsyncFeatureCommand : AsyncBaseCommand, IInitializable
{
    #region Properties

    public abstract IFeature Feature
    {
        get;
    }

    /// <summary>
    /// The service is resolved from the container on every get rather than stored, so each check
    /// uses whatever the container currently returns.
    /// </summary>
    private static IFeatureService FeatureService
    {
        get
        {
            return ContainerFactoryBase.Container.Resolve<IFeatureService>();
        }
    }

    #endregion

    #region Construction

    protected AsyncFeatureCommand()
    {
        Events |= ProjectEvent.FeaturesChanged;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Initialize applies the same availability check as OnUpdate, so the state is correct before
    /// any update runs.
    /// </summary>
    public virtual void Initialize()
    {
        Visible = FeatureService.IsAvailable(Feature);
        Enabled = FeatureService.IsAvailable(Feature);
    }

    protected override void OnUpdate()
    {
        Visible = FeatureService.IsAvailable(Feature);
        Enabled = FeatureService.IsAvailable(Feature);
    }

    #endregion
}
