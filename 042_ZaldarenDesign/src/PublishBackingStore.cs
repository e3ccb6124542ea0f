/*
 * Isolated-storage backing store for the publish cache whose load never fails outward: a read
 * error flushes the store and yields an empty table.
 */
using System;
using System.Collections;
using Zaldaren.Caching.BackingStoreImplementations;
using Zaldaren.Diagnostics;
using Microsoft.Extensions.Logging;

namespace Zaldaren.Design;

public sealed class PublishBackingStore(string storageAreaName) : IsolatedStorageBackingStore(storageAreaName)
{
    protected override Hashtable LoadDataFromStore()
    {
        try
        {
            return base.LoadDataFromStore();
        }
        catch (Exception)
        {
            // Treat an unreadable publish cache as empty after flushing it.
            try
            {
                Flush();
            }
            catch (Exception ex)
            {
                // A failed flush is only logged, so loading still returns an empty cache.
                Loggers.Caching.LogError(ex, "Failed to flush publish cache backing store during load fallback; returning empty cache.");
            }

            return [];
        }
    }
}
