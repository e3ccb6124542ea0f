using System;

namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    /// <summary>
    /// Limits of the content library's persistent image cache: how many images it keeps before
    /// scavenging, how many a scavenge removes, and how often expired images are looked for.
    /// </summary>
    internal static class CacheConstants
    {
        public const int PersistentCacheMaxNumItems = 5000;

        public const int PersistentCacheNumItemsToScavenge = 500;

        public static readonly TimeSpan PersistentCacheItemExpirationPollFrequency = TimeSpan.FromMinutes(1);
    }
}
