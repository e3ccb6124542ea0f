/*
 * Contract for one cache entry: its key, data type, last access time, scavenging priority and
 * eligibility, and expiry checks. It also holds a refresh action, with hooks for refreshing after
 * removal and for user access.
 */
namespace Zaldaren.Caching
{
    using System;

    public interface ICacheItem
    {
        bool EligibleForScavenging { get; }

        Type DataType { get; }

        string Key { get; }

        DateTime LastAccessedTime { get; }

        ICacheItemRefreshAction RefreshAction { get; }

        CacheItemPriority ScavengingPriority { get; }

        bool WillBeExpired { get; set; }

        bool HasExpired();

        void MakeEligibleForScavenging();

        void Refresh(CacheItemRemovedReason removalReason);

        void TouchedByUserAction(bool objectRemovedFromCache);

    }
}
