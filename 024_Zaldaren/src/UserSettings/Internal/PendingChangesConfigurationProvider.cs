/*
 * Exposes unsaved user changes as a configuration layer. The source passes its shared change store
 * to a provider, and the provider's Load copies a snapshot of that store into its data.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Utility;
using Microsoft.Extensions.Configuration;

namespace Zaldaren.UserSettings.Internal;

internal sealed class PendingChangesConfigurationProvider : ConfigurationProvider
{
    private readonly IPendingUserChanges<string, string> _pendingUserChanges;

    public PendingChangesConfigurationProvider(IPendingUserChanges<string, string> pendingUserChanges)
    {
        _pendingUserChanges = pendingUserChanges;
    }

    public override void Load()
    {
        // The snapshot is taken when Load runs, so later edits appear only after another Load.
        var allKeys = new Dictionary<string, string?>()
            .Merge(_pendingUserChanges.Snapshot());
        // Lookups ignore case, so "Theme" and "theme" resolve to one entry. Snapshot keys
        // differing only in case make this constructor throw.
        Data = new Dictionary<string, string?>(allKeys, StringComparer.OrdinalIgnoreCase);
    }
}

internal class PendingChangesConfigurationSource : IConfigurationSource
{
    private readonly IPendingUserChanges<string, string> _pendingUserChanges;

    public PendingChangesConfigurationSource(IPendingUserChanges<string, string> pendingUserChanges)
    {
        _pendingUserChanges = pendingUserChanges;
    }

    public IConfigurationProvider Build(IConfigurationBuilder builder)
    {
        return new PendingChangesConfigurationProvider(_pendingUserChanges);
    }
}
