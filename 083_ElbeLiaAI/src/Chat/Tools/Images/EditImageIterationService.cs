/*
 * Keeps image iterations in memory, keyed by iteration id, and numbers each one within the chain
 * that shares its InitialIterationId. Every read and write, including those on the
 * ConcurrentDictionary, runs under one lock so that numbering and snapshot scans see a consistent
 * state. The stage service reads generation data from here and writes back the picture asset GUID
 * synced after each insert or replacement.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using ElbeLia.AI.Chat.ProjectModel;

namespace ElbeLia.AI.Chat.Tools.Images
{
    /// <summary>
    /// Manages tracking of edit image iterations, stored in memory.
    /// </summary>
    internal sealed class EditImageIterationService
    {
        private readonly ConcurrentDictionary<string, ImageIterationData> iterations = new();
        /// <summary>
        /// Makes the count-then-store in AddIteration atomic, so two concurrent adds in one chain
        /// cannot receive the same number.
        /// </summary>
        private readonly object iterationStateLock = new();

        public void AddIteration(string iterationId, ImageIterationData imageIterationData)
        {
            lock (iterationStateLock)
            {
                // With two stored entries in chain "A", the new one gets 3; an empty initial id
                // always gives 1. Re-adding under an existing key overwrites it, but the old entry
                // is still counted first: replacing the only entry of chain "A" yields Iteration
                // 2.
                imageIterationData.Iteration = GetNextIterationNumberUnlocked(imageIterationData.InitialIterationId);
                iterations[iterationId] = imageIterationData;
            }
        }

        public ImageIterationData? GetIteration(string? iterationId)
        {
            if (string.IsNullOrEmpty(iterationId))
            {
                return null;
            }

            lock (iterationStateLock)
            {
                return iterations.TryGetValue(iterationId, out var existing) ? existing : null;
            }
        }

        public IReadOnlyCollection<ImageIterationData> GetAllIterations()
        {
            lock (iterationStateLock)
            {
                return new List<ImageIterationData>(iterations.Values);
            }
        }

        /// <summary>
        /// An unknown or empty id falls back to the final entry in the dictionary's enumeration
        /// order. Null is returned only when the store is empty.
        /// </summary>
        public ImageIterationData? GetIterationOrLast(string? iterationId)
        {
            lock (iterationStateLock)
            {
                var snapshot = iterations.ToArray();
                if (!string.IsNullOrEmpty(iterationId))
                {
                    foreach (var kv in snapshot)
                    {
                        if (kv.Key == iterationId)
                        {
                            return kv.Value;
                        }
                    }
                }

                return snapshot.Length == 0 ? null : snapshot[^1].Value;
            }
        }

        /// <summary>
        /// Returns the next number, which is the count plus one: a chain with two entries gives 3,
        /// and a chain with none gives 1.
        /// </summary>
        public int GetIterationCount(string initialIterationId)
        {
            lock (iterationStateLock)
            {
                return GetNextIterationNumberUnlocked(initialIterationId);
            }
        }

        /// <summary>
        /// Empty or unregistered ids are ignored silently, and passing a null guid clears the
        /// stored value.
        /// </summary>
        public void SetSyncedPictureAssetGuid(string? iterationId, Guid? guid)
        {
            lock (iterationStateLock)
            {
                if (string.IsNullOrEmpty(iterationId) || !iterations.TryGetValue(iterationId, out var data))
                {
                    return;
                }

                data.SyncedPictureAssetGuid = guid;
            }
        }

        /// <summary>
        /// After an insert, record the inserted shape's picture asset GUID on the iteration.
        /// </summary>
        public void LinkInsertedShape(ProjectModelHelper projectModelHelper, string? iterationId, string shapeUniqueKey)
        {
            if (string.IsNullOrEmpty(iterationId) || string.IsNullOrEmpty(shapeUniqueKey))
            {
                return;
            }

            // The project lookup runs outside the lock; only the final write takes it.
            var guid = projectModelHelper.TryGetPictureAssetGuid(shapeUniqueKey);
            SetSyncedPictureAssetGuid(iterationId, guid);
        }

        /// <summary>
        /// Resolves which iteration key should own the inserted shape's asset GUID: the requested key
        /// when it is registered, otherwise the key whose value is the given iteration data.
        /// </summary>
        public string? ResolveIterationKeyForInsert(string? requestedIterationId, ImageIterationData? iterationData)
        {
            if (iterationData is null)
            {
                return null;
            }

            lock (iterationStateLock)
            {
                var snapshot = iterations.ToArray();

                if (!string.IsNullOrEmpty(requestedIterationId)
                    && snapshot.Any((kv) => kv.Key == requestedIterationId))
                {
                    return requestedIterationId;
                }

                // Matches by reference, so an equal but separate ImageIterationData object is not
                // found.
                foreach (var kv in snapshot)
                {
                    if (ReferenceEquals(kv.Value, iterationData))
                    {
                        return kv.Key;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// After clearing, numbering for every chain restarts at 1.
        /// </summary>
        public void Reset()
        {
            lock (iterationStateLock)
            {
                iterations.Clear();
            }
        }

        /// <summary>
        /// Callers must already hold iterationStateLock. Each call scans all entries.
        /// </summary>
        private int GetNextIterationNumberUnlocked(string? initialIterationId)
        {
            if (!string.IsNullOrEmpty(initialIterationId))
            {
                return iterations.Count(kv => kv.Value.InitialIterationId == initialIterationId) + 1;
            }

            return 1;
        }
    }
}
