using System;
using System.Threading.Tasks;
using Autofac;
using Microsoft.VisualStudio.Threading;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using IContainer = Autofac.IContainer;

namespace Zaldaren.Design.Publish.ThreeSixty.ViewModel;

/// <summary>
/// The Review 360 publish target. The publish dialog's Review page (View/Target) reads its state
/// through IFactory: InitializeAsync builds the page's view models for the project and checks the
/// Review service; the page then shows the online controls when it is reachable, and otherwise the
/// error for the status with a "Try again" button that checks once more.
/// </summary>
public class ReviewTargetContext : TargetContext, IFactory, IDisposable
{
    private IContainer container;
    private IConnection connection;
    private ITargetContext targetContext;
    private IConnectionStatusButton connectionStatusButton;

    public event EventHandler Updated;

    ITargetContext IFactory.TargetContext => targetContext ?? new DisconnectedTargetContext();

    IConnectionStatusButton IFactory.ConnectionStatusButton => connectionStatusButton;

    /// <summary>Set by InitializeAsync; the project the review item is published from.</summary>
    public IProjectProvider ProjectProvider { get; private set; }

    /// <summary>Set by InitializeAsync; lists and publishes the account's review items.</summary>
    public IReviewItemFactory ReviewItemFactory { get; private set; }

    public async Task InitializeAsync(IProjectMetadata projectMetadata, PublishTargets publishTargets, IReviewItemFactory reviewItemFactory,
        IConnection connection, JoinableTaskFactory joinableTaskFactory, IProjectProvider projectProvider)
    {
        ProjectMetadata ??= projectMetadata;
        PublishTargets ??= publishTargets;
        ReviewItemFactory = reviewItemFactory;
        ProjectProvider = projectProvider;
        this.connection = connection;

        container?.Dispose();
        container = ContainerFactory.Create(ProjectMetadata, publishTargets, reviewItemFactory);
        connectionStatusButton = new ConnectionStatusButton(CheckStatusAsync);

        await CheckStatusAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// Asks the Review service for its status, synchronizes the review items when it is reachable,
    /// and picks the page's view model for the status.
    /// </summary>
    private async Task CheckStatusAsync()
    {
        var status = connection == null
            ? ConnectionStatus.Disconnected
            : await connection.CheckReviewStatusAsync().ConfigureAwait(false);

        if (status == ConnectionStatus.Connected && ReviewItemFactory != null)
        {
            await ReviewItemFactory.SynchronizeAsync().ConfigureAwait(false);
        }

        targetContext = container.ResolveKeyed<ITargetContext>(status);
        Updated?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Dismisses the review page's callout (shown while the online page is the current one).
    /// </summary>
    public void DismissReviewBackupsCallout() => (targetContext as IOnlineTargetContext)?.DismissBetaCallout();

    public void Dispose()
    {
        container?.Dispose();
        container = null;
    }
}
