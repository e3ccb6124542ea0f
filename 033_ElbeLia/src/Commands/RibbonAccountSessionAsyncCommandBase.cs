/*
 * Asynchronous base for account ribbon commands. It tracks the session stream resolved from the
 * container, refreshes on history and project changes, and ties visibility to whether the account
 * menu is available.
 */
using System;
using Zaldaren.Configuration;
using Zaldaren.Design.Commands;
using Zaldaren.ThreeSixty.Model;
using Autofac;

namespace ElbeLia.Commands;

internal abstract class RibbonAccountSessionAsyncCommandBase : AsyncBaseCommand
{
    readonly AccountSessionTracker accountSession;

    protected RibbonAccountSessionAsyncCommandBase()
    {
        Events = ProjectEvent.HistoryChanged | ProjectEvent.CurrentProjectChanged;

        // The tracker's callback runs Update, so derived commands refresh whenever the session
        // changes.
        accountSession = new AccountSessionTracker(ContainerFactoryBase.Container.Resolve<IObservable<ISession?>>(),
                                                   () => Update());
    }

    protected ISession? CurrentSession => accountSession.CurrentSession;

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
