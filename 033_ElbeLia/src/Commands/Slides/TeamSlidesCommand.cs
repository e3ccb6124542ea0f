using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Localization;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms;
using Autofac;
using Autofac.Core;
using Autofac.Core.Resolving;
using System;

namespace ElbeLia.Commands.Slides;

/// <summary>
/// Base for the team slides commands. It keeps them in step with the service toggles: an observable
/// from the Autofac container is subscribed in the constructor, and each emission stores the
/// toggles and re-runs OnUpdate. Dispose ends the subscription.
/// </summary>
internal abstract class TeamSlidesCommand : AsyncBaseCommand
{
    /// <summary>
    /// Holds the most recent toggles received and is replaced on every emission.
    /// </summary>
    private IServiceToggles serviceToggles;
    private readonly IDisposable serviceTogglesSubscription;

    protected TeamSlidesCommand()
    {
        // The subscription starts in the base constructor, before any derived constructor body
        // runs, so an emission during Subscribe would reach OnUpdate before derived fields are
        // set.
        serviceTogglesSubscription = Zaldaren.Configuration.ContainerFactoryBase
            .Container
            .Resolve<IObservable<IServiceToggles>>()
            .Subscribe(serviceToggles =>
            {
                this.serviceToggles = serviceToggles;
                OnUpdate();
            });
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (disposing)
        {
            // The null-conditional guards the case where the constructor threw before the
            // subscription was assigned.
            serviceTogglesSubscription?.Dispose();
        }
    }
}
