/*
 * Fixes the container type of VersionedContainerSynchronizer to ManifestListContainer, so the
 * endpoint body is read as a list container of TImplementor. The constructor creates the endpoint
 * client itself by passing apiUri to clientFactory. It forwards every other argument unchanged to
 * the base, which checks them for null.
 */
using System;

using Zaldaren.IO;
using Zaldaren.ThreeSixty.Api;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal;

internal sealed class VersionedListSynchronizer<TInterface, TImplementor> : VersionedContainerSynchronizer<TInterface, TImplementor, ManifestListContainer<TImplementor>>
    where TImplementor : class, TInterface {
    /// <summary>
    /// clientFactory is invoked once, during construction, before the base constructor body runs. A
    /// null clientFactory therefore fails with NullReferenceException instead of an
    /// ArgumentNullException.
    /// </summary>
    public VersionedListSynchronizer(
        Func<IVersionedEnumerable<TInterface>, ISynchronizer> subSynchronizerFunc,
        ITypePersistence<IVersionedEnumerable<TInterface>> persistence,
        VersionedUri apiUri,
        Func<VersionedUri, IVersionedApiEndpoint> clientFactory,
        ISerializer serializer,
        IServiceToggles serviceToggles,
        Func<IVersionedEnumerable<TInterface>, bool> persistenceValidator,
        Func<IServiceToggles, bool> isEnabledFunc
    ) : base(subSynchronizerFunc, persistence, clientFactory(apiUri), serializer, serviceToggles, persistenceValidator, isEnabledFunc) { }
}
