/*
 * Keeps a per-session view of a team's members, driven by a stream of sessions. Each session
 * records the subscription and user ids and starts a background refresh of the user list.
 * GetUsersAsync fetches user JSON through the wrapped model team, deserializes it, swaps a new
 * dictionary into the cache under the writer lock, and resolves currentUser if it is still unset.
 * FindUser reads that cache under the reader lock. Groups are limited to one "everyone" group
 * keyed by the subscription id.
 */
using Zaldaren.Collections.Generic;
using Zaldaren.Diagnostics;
using Zaldaren.IO;
using ElbeLia.Properties;
using Zaldaren.Threading;
using Zaldaren.ThreeSixty.Model;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;
using ITeam = ElbeLia.Subscription.ITeam;

namespace ElbeLia.Subscription
{
    internal sealed class Team : ITeam, IDisposable
    {
        /// <summary>
        /// Empty until the first session arrives; GetGroupsAsync returns an empty array while it
        /// stays empty.
        /// </summary>
        private string subscriptionId = string.Empty;
        private string currentUserId = string.Empty;
        /// <summary>
        /// Replaced as a whole by UpdateCache rather than changed in place, so a reader holding the
        /// read lock sees either the old or the new dictionary, never a half-filled one.
        /// </summary>
        private Dictionary<string, User> usersCache = new Dictionary<string, User>();
        /// <summary>
        /// Null means "not resolved yet"; it is reset when the session's user id changes and filled
        /// by GetUsersAsync.
        /// </summary>
        private User currentUser;
        private Group everyoneGroup;
        private readonly Zaldaren.ThreeSixty.Model.ITeam team;
        private readonly RubyCaseJsonConvertSerializer serializer = new RubyCaseJsonConvertSerializer();
        /// <summary>
        /// Guards only the read and swap of the usersCache reference, not the other fields.
        /// </summary>
        private readonly ReaderWriterLockSlim locker = new ReaderWriterLockSlim();
        private readonly IDisposable observableSubscription;

        public Team(IObservable<ISession> sessionObservable, Zaldaren.ThreeSixty.Model.ITeam team)
        {
            this.team = team;
            // The subscription is kept so Dispose can stop receiving sessions.
            observableSubscription = sessionObservable.Subscribe(session =>
                                                                 {
                                                                     subscriptionId = session.SubscriptionId;

                                                                     // currentUser is cleared only when the user id
                                                                     // changes; a repeated session for the same user
                                                                     // keeps it but still refreshes the cache below.
                                                                     if (currentUserId != session.UserId)
                                                                     {
                                                                         currentUserId = session.UserId;

                                                                         // clear the loaded user
                                                                         currentUser = null;
                                                                     }

                                                                     // Not awaited; TryLoadUsersAsync logs any failure
                                                                     // itself, so none escapes the session handler.
                                                                     TryLoadUsersAsync();
                                                                 });
        }

        public User CurrentUser
        {
            get
            {
                // if we don't have the user details yet, try and get them now
                if (currentUser == null)
                {
                    // Blocks the caller until the fetch finishes. If the current user id is not
                    // among the returned users, null is returned and the next read fetches again.
                    GetUsersAsync().Wait();
                }

                return currentUser;
            }
        }

        /// <summary>
        /// Built once, on first read, from the subscriptionId at that moment; the field is never
        /// reset, so later sessions do not rebuild it.
        /// </summary>
        public Group EveryoneGroup => everyoneGroup ?? (everyoneGroup = new Group
        {
            GroupId = subscriptionId,
            Name = Resources.Everyone
        });

        public void Dispose()
        {
            observableSubscription.Dispose();
        }

        /// <summary>
        /// Builds the same single group fresh on each call, so unlike EveryoneGroup it reflects the
        /// current subscriptionId.
        /// </summary>
        public Task<Group[]> GetGroupsAsync() => Task.FromResult(String.IsNullOrEmpty(subscriptionId)
                                                                     ? Array.Empty<Group>()
                                                                     : new[]
                                                                       {
                                                                           new Group
                                                                           {
                                                                               GroupId = subscriptionId,
                                                                               Name = Resources.Everyone
                                                                           }
                                                                       });

        public async Task<User[]> GetUsersAsync()
        {
            var queryParams = new Dictionary<string, string>
                              {
                                  { "avatarSize", "medium" }
                              };

            var usersJson = await team.GetUsersAsync(queryParams).ConfigureAwait(false);
            var users = serializer.Deserialize<User[]>(usersJson);

            // The cache is updated before the current user is looked up, so FindUser below sees
            // the freshly fetched users.
            UpdateCache(users);

            if (currentUser == null)
            {
                currentUser = FindUser(currentUserId);
            }

            return users;
        }

        /// <summary>
        /// Returns null when the id is not cached; a null id makes the dictionary lookup throw
        /// ArgumentNullException.
        /// </summary>
        public User FindUser(string userId)
        {
            using (locker.ReadLock())
            {
                return usersCache.TryGetValue(userId, out var user)
                           ? user
                           : null;
            }
        }

        /// <summary>
        /// A failure in the fetch or in deserialization is logged as a warning, and the previous
        /// cache stays in place.
        /// </summary>
        private async Task TryLoadUsersAsync()
        {
            try
            {
                await GetUsersAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Loggers.TeamMedia.LogWarning($"Unable to load users: {ex}");
            }
        }

        private void UpdateCache(IEnumerable<User> users)
        {
            // Filled outside the lock, so the write lock is held only for the reference
            // assignment. With duplicate ids the later user wins; for example, two entries with id
            // "a" leave only the second one.
            var newCache = new Dictionary<string, User>();
            users.ForEach(user => newCache[user.UserId] = user);

            using (locker.WriteLock())
            {
                usersCache = newCache;
            }
        }
    }
}
