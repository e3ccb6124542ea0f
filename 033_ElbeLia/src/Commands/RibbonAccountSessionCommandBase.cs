/*
 * Synchronous base for account ribbon commands. It tracks the session stream from the container,
 * refreshes on history and project changes, and shows itself only when the account menu is
 * available.
 */
using System;
using Zaldaren.Configuration;
using Zaldaren.Design.Commands;
using Zaldaren.ThreeSixty.Model;
using Autofac;

namespace ElbeLia.Commands;

internal abstract class RibbonAccountSessionCommandBase : BaseCommand
{
    readonly AccountSessionTracker accountSession;

    protected RibbonAccountSessionCommandBase()
    {
        Events = ProjectEvent.HistoryChanged | ProjectEvent.CurrentProjectChanged;

        // The tracker's callback runs Update, so the command refreshes whenever the session
        // changes.
        accountSession = new AccountSessionTracker(ContainerFactoryBase.Container.Resolve<IObservable<ISession?>>(),
                                                   () => Update());
    }

    protected bool IsSignedIn => accountSession.IsSignedIn;

    protected bool IsAccountMenuAvailable => accountSession.IsAccountMenuAvailable;

    protected override void OnUpdate()
    {
        Visible = IsAccountMenuAvailable;
    }

    /// <summary>
    /// The tracker is disposed only on an explicit dispose, and before the base cleanup.
    /// </summary>
    protected override void Dispose(bool isDisposing)
    {
        if (isDisposing)
        {
            accountSession.Dispose();
        }

        base.Dispose(isDisposing);
    }
}
