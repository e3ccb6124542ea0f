/*
 * Keeps a persisted, versioned manifest of TImplementor items in line with a versioned JSON
 * endpoint, then hands the stored manifest to a sub-synchronizer. UpdateManifestAsync loads the
 * persisted manifest and sends its version to the client. It stops if the versions match, or
 * deserializes the TContainer body, runs the validator and persists the result.
 * PartialSynchronizeAsync takes the base semaphore, runs that update and starts the
 * sub-synchronizer from the freshly loaded manifest. It stores that task in SubSynchronization
 * without awaiting it. Both the partial and the full path do nothing when isEnabledFunc returns
 * false for the service toggles.
 */
using System;
using System.Net;
using System.Threading.Tasks;

using Zaldaren.Diagnostics;

using Zaldaren.IO;
using Zaldaren.ThreeSixty.Api;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal;

internal class VersionedContainerSynchronizer<TInterface, TImplementor, TContainer> : ManifestSynchronizer<IVersionedEnumerable<TInterface>, string>, IPartialSynchronizer
    where TImplementor : class, TInterface
    where TContainer : IManifestContainer<TImplementor> {
    /// <summary>
    /// Replaced by the sub-synchronizer's task on each partial run. Callers who need the
    /// sub-synchronization finished must await this property, because PartialSynchronizeAsync
    /// returns without awaiting it.
    /// </summary>
    public Task SubSynchronization { get; private set; }

    readonly ISerializer serializer;
    readonly IServiceToggles serviceToggles;
    readonly Func<IVersionedEnumerable<TInterface>, bool> persistenceValidator;
    readonly Func<IServiceToggles, bool> isEnabledFunc;

    /// <summary>
    /// The cast holds as long as the base's manifestClient is the IVersionedJsonClient given to the
    /// constructor.
    /// </summary>
    IVersionedJsonClient VersionedApiClient => (IVersionedJsonClient)manifestClient;

    public VersionedContainerSynchronizer(
        Func<IVersionedEnumerable<TInterface>, ISynchronizer> subSynchronizerFunc,
        ITypePersistence<IVersionedEnumerable<TInterface>> persistence,
        IVersionedJsonClient apiClient,
        ISerializer serializer,
        IServiceToggles serviceToggles,
        Func<IVersionedEnumerable<TInterface>, bool> persistenceValidator,
        Func<IServiceToggles, bool> isEnabledFunc
    ) : base(subSynchronizerFunc, persistence, apiClient) {
        this.serializer = serializer ?? throw new ArgumentNullException(nameof(serializer));
        this.serviceToggles = serviceToggles ?? throw new ArgumentNullException(nameof(serviceToggles));
        this.persistenceValidator = persistenceValidator ?? throw new ArgumentNullException(nameof(persistenceValidator));
        this.isEnabledFunc = isEnabledFunc ?? throw new ArgumentNullException(nameof(isEnabledFunc));
        // Starts as a completed task, so awaiting it before any partial run returns at once.
        SubSynchronization = Task.FromResult(true);
    }

    /// <summary>
    /// When disabled it returns before logging, taking the semaphore or notifying completion, so
    /// nothing waiting on that notification is signalled.
    /// </summary>
    public async Task PartialSynchronizeAsync() {
        // ReSharper disable once RedundantJumpStatement
        if (isEnabledFunc(serviceToggles) == false) {
            return;
        }

        Loggers.ThreeSixtySynchronization.LogEnter(nameof(VersionedContainerSynchronizer<TInterface, TImplementor, TContainer>), nameof(PartialSynchronizeAsync));
        // Shares the base semaphore, so a partial run cannot overlap another run that holds it.
        await asyncSemaphore.WaitAsync().ConfigureAwait(false);
        try {
            await SynchronizeManifestAndStartSubSynchronizationAsync().ConfigureAwait(false);
        } finally {
            // The nested finally releases the semaphore even if NotifySynchronizationCompleted
            // throws. Completion is also notified when the update itself threw.
            try {
                NotifySynchronizationCompleted();
            } finally {
                asyncSemaphore.Release();
            }
            Loggers.ThreeSixtySynchronization.LogExit(nameof(VersionedContainerSynchronizer<TInterface, TImplementor, TContainer>), nameof(PartialSynchronizeAsync));
        }
    }

    /// <summary>
    /// A disabled synchronizer reports an already completed task instead of running the base
    /// synchronization.
    /// </summary>
    protected override Task SynchronizeCoreAsync(System.Threading.CancellationToken cancellationToken) {
        return isEnabledFunc(serviceToggles)
            ? base.SynchronizeCoreAsync(cancellationToken)
            : Task.FromResult(true);
    }

    protected override async Task UpdateManifestAsync() {
        // Every path in the body either returns or throws, so the loop body runs once per call.
        while (true) {
            Loggers.ThreeSixtySynchronization.LogEnter(nameof(VersionedContainerSynchronizer<TInterface, TImplementor, TContainer>), nameof(UpdateManifestAsync));
            try {
                var currentManifest = await manifestPersistence.TryLoadAsync().ConfigureAwait(false);
                // With no persisted manifest, string.Empty is sent as the current version.
                var currentVersion = currentManifest == null ? string.Empty : currentManifest.Version;

                string jsonContainer;
                string version;
                try {
                    Loggers.ThreeSixtySynchronization.Trace("{Synchronizer}: From '{LastVersion}' to latest '{Container}'", GetType().Name, currentVersion, typeof(TContainer).Name);
                    // A fresh token cancels the request after ten seconds. The resulting
                    // cancellation is caught by the general handler below.
                    var responseBody = await VersionedApiClient.GetAsync(currentVersion, new System.Threading.CancellationTokenSource(TimeSpan.FromSeconds(10)).Token).ConfigureAwait(false);
                    jsonContainer = responseBody.Value;
                    version = responseBody.Version;
                    // ReSharper disable once ExplicitCallerInfoArgument
                    Loggers.ThreeSixtySynchronization.Trace("{Synchronizer}: Response {Response}", GetType().Name, responseBody.RawJson);
                } catch (HttpClientException e) when (e.StatusCode == (int)HttpStatusCode.NotFound || e.StatusCode == (int)HttpStatusCode.Redirect) {
                    // delete manifest and return nothing
                    await manifestPersistence.PersistAsync(null).ConfigureAwait(false);
                    return;
                } catch (Exception e) {
                    Loggers.ThreeSixtySynchronization.Trace("{Synchronizer}: Error from server.\r\n{Error}.\r\n, using persisted version", nameof(UpdateManifestAsync), e.ToString());
                    return;
                }

                // return if version is current
                if (currentVersion == version) {
                    return;
                }

                IVersionedEnumerable<TImplementor> manifest;
                try {
                    Loggers.ThreeSixtySynchronization.Trace("{Synchronizer}: Deserializing '{ContainerValue}'", GetType().Name, jsonContainer);
                    // The version comes from the response, not from the JSON body, and the
                    // container's items are copied into a new list.
                    manifest = new VersionedList<TImplementor> { Version = version, Values = serializer.Deserialize<TContainer>(jsonContainer).ToList() };
                } catch (Exception e) {
                    // The FormatException propagates out of PartialSynchronizeAsync, so no
                    // sub-synchronization is started for that run.
                    var message = string.Format($"Unable to Deserialize '{typeof(TImplementor).FullName}' from '{typeof(TContainer).Name}' current version '{currentManifest?.Version}'");
                    throw new FormatException(message, e);
                }

                // A manifest the validator rejects is neither persisted nor returned. The persisted
                // copy is kept.
                if (persistenceValidator(manifest) == false) {
                    return;
                }

                await manifestPersistence.PersistAsync(manifest).ConfigureAwait(false);

                return;
            } finally {
                Loggers.ThreeSixtySynchronization.LogExit(nameof(VersionedContainerSynchronizer<TInterface, TImplementor, TContainer>), nameof(UpdateManifestAsync));
            }
        }
    }

    /// <summary>
    /// The update must finish before LoadAsync so the sub-synchronizer is built from whatever the
    /// update persisted, or from the older copy it kept.
    /// </summary>
    async Task SynchronizeManifestAndStartSubSynchronizationAsync() {
        await UpdateManifestAsync().ConfigureAwait(false);

        // return the sub-synchronization as concurrent task
        var subSynchronizer = subSynchronizerFunc(await manifestPersistence.LoadAsync().ConfigureAwait(false));
        // The task is stored but not awaited, so the sub-synchronization keeps running after the
        // semaphore is released.
        SubSynchronization = subSynchronizer.SynchronizeAsync();
    }
}
