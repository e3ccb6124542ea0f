/*
 * Keeps an in-memory list of usage records, loaded from the stream factory in the constructor. Use
 * finds the record equal to the item, refreshes its data and bumps its count, or else builds a new
 * record. It then copies the whole list and writes it out in the background. For each combination
 * of type arguments, saves share one static ordered scheduler and one static lock, so they run one
 * at a time in the order they were queued. Stored data that throws InvalidOperationException while
 * loading is deleted, and an empty list is used instead.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Zaldaren.Collections.Concurrent;
    using ThreeSixty.Model;

    internal sealed class UsagePersistence<TItem, TUsage, TUsages> : IUsagePersistence<TItem, TUsage> where TUsage : IUsage, IEquatable<TItem> where TUsages : List<TUsage>, new()
    {
        /// <summary>
        /// Static in a generic class, so it is shared by all instances with the same type
        /// arguments.
        /// </summary>
        private static readonly Threading.TaskSchedulers.OrderedTaskScheduler TaskScheduler = new Threading.TaskSchedulers.OrderedTaskScheduler();

        /// <summary>
        /// Likewise shared per set of type arguments; it serializes the writes.
        /// </summary>
        private static readonly object SyncObject = new object();

        private readonly IUsageStreamFactory streamFactory;

        private readonly Doubles.Xml.Serialization.IXmlSerializer<List<TUsage>> serializer;

        /// <summary>
        /// Builds a record for an item that has no usage yet.
        /// </summary>
        private readonly Func<TItem, TUsage> usageConstructionFunc;

        /// <summary>
        /// Copies fresh item data into an existing record before it is counted.
        /// </summary>
        private readonly Action<TItem, TUsage> usageUpdateAction;

        private readonly ConcurrentList<TUsage> usages;

        public UsagePersistence(
            IUsageStreamFactory streamFactory,
            Doubles.Xml.Serialization.IXmlSerializer<List<TUsage>> serializer,
            Func<TItem, TUsage> usageConstructionFunc,
            Action<TItem, TUsage> usageUpdateAction)
        {
            this.streamFactory = streamFactory;
            this.serializer = serializer;
            this.usageConstructionFunc = usageConstructionFunc;
            this.usageUpdateAction = usageUpdateAction;

            usages = Load();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<TUsage> GetEnumerator()
        {
            return usages.GetEnumerator();
        }

        public TUsage Use(TItem item)
        {
            // A linear scan using the record's IEquatable<TItem>; the first match wins.
            var usage = usages.FirstOrDefault(candidateUsage => candidateUsage.Equals(item));
            if (usage != null)
            {
                // Data is refreshed before Use(), so the saved record carries the current fields
                // and the higher count.
                usageUpdateAction(item, usage);
                usage.Use();
            }
            else
            {
                usage = usageConstructionFunc(item);
                usages.Add(usage);
            }

            // Copies the list, so the background write is unaffected by later changes to usages.
            var usagesToPersist = new TUsages();
            usagesToPersist.AddRange(usages);
            // The save is not awaited, so Use returns before the data is written.
            SerializeAsync(usagesToPersist).Forget();
            return usage;
        }

        private Task SerializeAsync(TUsages usagesToPersist)
        {
            // ReSharper disable once AsyncConverter.AsyncAwaitMayBeElidedHighlighting
            return Task.Factory.StartNew(
                () =>
                {
                    lock (SyncObject)
                    {
                        using (var stream = new Zaldaren.IO.NativeMemoryStream())
                        {
                            serializer.Serialize(stream, usagesToPersist);
                            // Rewinds the stream so that Save reads from the start of what was
                            // just written.
                            stream.Position = 0;
                            streamFactory.Save(stream);
                        }
                    }
                },
                CancellationToken.None,
                TaskCreationOptions.None,
                TaskScheduler);
        }

        private ConcurrentList<TUsage> Load()
        {
            // A missing store gives an empty list rather than an error.
            if (!streamFactory.Exists)
            {
                return new ConcurrentList<TUsage>();
            }

            try
            {
                using (var stream = streamFactory.Open())
                {
                    var list = serializer.Deserialize(stream);
                    return new ConcurrentList<TUsage>(list);
                }
            }
            catch (InvalidOperationException)
            {
                // Discards the unreadable data so the next save starts fresh; other exception
                // types propagate out of the constructor.
                streamFactory.Delete();
            }

            return new ConcurrentList<TUsage>();
        }
    }
}
